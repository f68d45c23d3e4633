namespace GALDEVIO.ModernUI.Presentation
{
    /// <summary>
    /// The main pages (menu link groups) of the programs.
    /// </summary>
    public enum EMainPage
    {
        EMainPage_Job,
        EMainPage_Pending,
        EMainPage_Analyze,
        MainPage_Arranger,
        MainPage_Areas,
        ShowMode,
        JobReports,

        /// <summary>The page OutputWPF returns to after opening a job.</summary>
        eDefaultMainPage = MainPage_Arranger
    }
}
