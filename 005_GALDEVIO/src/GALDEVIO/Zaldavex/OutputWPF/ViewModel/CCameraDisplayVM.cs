namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Test patterns of the channel alignment camera display: the channel test pattern is chosen
    /// by the number of channels.
    /// </summary>
    public class CCameraDisplayVM
    {
        public enum _EGUILEXOrChannelTestPattern
        {
            TEST_PATTERN_LEX = 0,
            TEST_PATTERN_CHANNELS4 = 4,
        }
    }
}
