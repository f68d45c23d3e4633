namespace GALDEVIO.Zaldavex.OutputWPF
{
    using System;
    using System.Windows.Media.Animation;

    /// <summary>
    /// These helpers look up a Storyboard by resource key. A missing key, or a resource of another
    /// type, is silently ignored.
    /// </summary>
    public class Animations
    {
        public static void InitAnimation(System.Windows.FrameworkElement u_Framework, String u_strResourceName)
        {
            Storyboard pStoryBoard = u_Framework.TryFindResource(u_strResourceName) as Storyboard;

            if (pStoryBoard != null)
            {
                // Begin followed at once by Stop leaves the storyboard idle, with its targets back
                // at their unanimated values.
                pStoryBoard.Begin();
                pStoryBoard.Stop();
            }
        }

        public static void StopAnimation(System.Windows.FrameworkElement u_Framework, String u_strResourceName)
        {
            Storyboard pStoryBoard = u_Framework.TryFindResource(u_strResourceName) as Storyboard;

            if (pStoryBoard != null)
            {
                pStoryBoard.Stop();
            }
        }

        public static void StopAndStartAnimation(System.Windows.FrameworkElement u_Framework,
            String u_strResourceNameStop, String u_strResourceNameStart)
        {
            Storyboard pStoryBoardStop = u_Framework.TryFindResource(u_strResourceNameStop) as Storyboard;
            Storyboard pStoryBoardStart = u_Framework.TryFindResource(u_strResourceNameStart) as Storyboard;

            // The stop runs before the start, so when both storyboards animate the same property,
            // the new one is not overridden by the old.
            if (pStoryBoardStop != null)
            {
                pStoryBoardStop.Stop();
            }

            if (pStoryBoardStart != null)
            {
                pStoryBoardStart.Begin();
            }
        }
    }
}
