using ArionInterOpTypesLib;

namespace GALDEVIO.Zaldavex.BasicCLRLib.ServiceAccess
{
    /// <summary>
    /// Service access check of the service dialog (OutputWPF ServiceAccessValidationDialog): the
    /// typed service code against the output module. The machine software's code check is not in
    /// the project, so no code grants a level here: the level stays the enum's default (no access).
    /// </summary>
    public class AccessLevel : IServiceAccess
    {
        public void GetAccessLevel(string u_strServiceCode, CAMInterOpLib.ICAMOutputModule u_pOutputModule, out _EAccessLevel u_eAccessLevel)
        {
            u_eAccessLevel = default(_EAccessLevel);
        }
    }
}
