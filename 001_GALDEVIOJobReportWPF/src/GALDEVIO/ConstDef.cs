// The report pages have "using ConstDef;" for constants of the machine software's DataLib, of
// which they use none: the namespace is declared here so that the using resolves.
namespace ConstDef
{
}
