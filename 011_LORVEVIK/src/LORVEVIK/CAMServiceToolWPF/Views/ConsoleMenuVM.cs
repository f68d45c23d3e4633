using System.Windows.Controls;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
    /// <summary>
    /// View model of the menu of a console window (shown for the logging console): whether the
    /// console follows new output by scrolling to its end.
    /// </summary>
    public class ConsoleMenuVM : ViewModelBase
    {
        readonly RichTextBox m_Console;
        bool m_boAutoScroll = true;

        public ConsoleMenuVM(RichTextBox u_Console)
        {
            m_Console = u_Console;
        }

        public bool AutoScroll
        {
            get { return m_boAutoScroll; }
            set
            {
                if (m_boAutoScroll != value)
                {
                    m_boAutoScroll = value;
                    OnPropertyChanged("AutoScroll");
                    if (m_boAutoScroll)
                        m_Console.ScrollToEnd();
                }
            }
        }

        protected override void DisposeManagedResources() { }

        protected override void DisposeUnmanagedResources() { }
    }
}
