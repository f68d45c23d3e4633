/*
 * Names four file sort keys; an unset value defaults to SortBy_Name, which is 0.
 */
namespace GALDEVIO.Zaldavex.WPFControlLib
{
    public enum EFileSortMode
    {
        SortBy_Name = 0,
        SortBy_Date = 1,
        SortBy_Type = 2,
        SortBy_Size = 3,
    }
}
