namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// One separation (screen) of a pattern file as the output module reports it
    /// (GetSeparationPropertiesOfPattern).
    /// </summary>
    public class SeparationInfo
    {
        public int NrOfScreens { get; set; }
        public int ScreenNr { get; set; }
        public int NrOfShades { get; set; }
        public uint ModelNr { get; set; }
        public uint PrintSequenceNr { get; set; }
        public string ScreenName { get; set; }
        /// <summary>Colour as #AARRGGBB.</summary>
        public string BaseColor { get; set; }

        public override string ToString()
        {
            return ScreenName;
        }
    }
}
