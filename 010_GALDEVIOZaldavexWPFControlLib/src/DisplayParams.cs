namespace GALDEVIO.Zaldavex.WPFControlLib
{
}
