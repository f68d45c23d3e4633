namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Restricts how curve points may be edited; values are fixed numbers.
    /// </summary>
    public enum EGraphInputMode
    {
        GraphInputMode_OnlyRaisingAllowed = 0,
        GraphInputMode_OnlyFallingAllowed = 1,
        GraphInputMode_AllAllowed = 2,
        /// <summary>
        /// The curve is only shown; no point may be edited.
        /// </summary>
        GraphInputMode_ReadOnly = 3,
    }
}
