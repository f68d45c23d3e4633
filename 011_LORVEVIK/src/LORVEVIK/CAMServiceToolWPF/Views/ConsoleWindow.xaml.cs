/*
 * Shows a console window that appends RTF fragments to a RichTextBox and routes keyboard input
 * according to the console type. Each fragment is loaded behind a fixed RTF header kept at the
 * start of one reused MemoryStream, so every fragment gets the header's font, size and colour
 * table. The stream is cut back to the header length before each load. The type given at
 * construction sets the title, whether the menu is shown, and where typed characters go: to the
 * device control as signed bytes, to the input callback, or nowhere. Before each append, old text
 * is trimmed once the document grows past a fixed limit.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;
using System.IO;

namespace LORVEVIK.CAMServiceToolWPF.Views {
    /// <summary>
    /// Interaktionslogik für ConsoleWindow.xaml
    /// </summary>
    public partial class ConsoleWindow : Window {
        /// <summary>
        /// Menu view model bound to the menu panel; its AutoScroll flag decides whether WriteStream
        /// scrolls to the end.
        /// </summary>
        ConsoleMenuVM m_MenuVM;

        //Das rich Textbox Format eines Strings wird im Stream formatiert:
        //{\rtf1\ansi\plain{\fonttbl{\f0\fmodern;}}\deff0\fs18{\colortbl;\red0\green0\blue0;\red255\green255\blue255;\red255\green0\blue0;\red0\green255\blue0;\red255\green255\blue0;\red0\green128\blue255;\red128\green0\blue0;\red0\green128\blue0;\red128\green128\blue0;\red0\green64\blue128;}\cf2 hier der String}
        //deff: Id der font-Deklaration (fonttbl font mit id 0 ist speziell den Standardfont sein, wofür eine spezielle Schreibweise gilt) 
        //fs: Font-Size in half font points 
        //colortbl: Tabelle der Colors 0: spezielle DefaultColor-Beschreibung; 1: Back; ähnlich in RGB; Angabe von dieser Tabelle als Pseudo Array basierend auf 1
        //cf: Color der folgenden Zeichen: Schlüssel wird der Farbtabelle entnommen 2: White 
        //screen 
        const string c_strRtfHeader = @"{\rtf1\ansi\plain{\fonttbl{\f0\fmodern;}}\deff0\fs18{\colortbl;\red0\green0\blue0;\red255\green255\blue255;\red255\green0\blue0;\red0\green255\blue0;\red255\green255\blue0;\red0\green128\blue255;\red128\green0\blue0;\red0\green128\blue0;\red128\green128\blue0;\red0\green64\blue128;}\cf2 ";

        /// <summary>
        /// Scratch stream that always begins with the header bytes; it is owned by this window and
        /// disposed when the window closes, so WriteStream and ClearScreen must not be called after
        /// that.
        /// </summary>
        MemoryStream m_HeaderStream = new MemoryStream();
        /// <summary>
        /// Byte length of the written header, the point to which the stream is cut back before each
        /// reuse.
        /// </summary>
        readonly long m_loStreamPosAfterHeader;
        /// <summary>
        /// CheckStreamSize compares this against the document's symbol offset count, not against a
        /// byte count.
        /// </summary>
        const int c_inMaxConsoleSize = 1024 * 1024 * 10; //10 Mbytes  
        /// <summary>
        /// Chosen once at construction; it decides the title, the menu, the page width and both key
        /// handlers.
        /// </summary>
        readonly EConsoleType m_eType;
        DeviceCtrlSvrLib.CAMDeviceControl m_pCAMDeviceCtrl;
        IConsoleInputChar m_pIConsoleInputCallback;

        public ConsoleWindow(DeviceCtrlSvrLib.CAMDeviceControl u_pCAMDeviceCtrl, EConsoleType u_eType, IConsoleInputChar u_InputCallback) {
            m_eType = u_eType;
            m_pCAMDeviceCtrl = u_pCAMDeviceCtrl;
            m_pIConsoleInputCallback = u_InputCallback;
            InitializeComponent();
            m_MenuVM = new ConsoleMenuVM(RichText_Console);
            Menu_Panel.DataContext = m_MenuVM;
            Menu_Panel.Visibility = Visibility.Collapsed;
            // NaN lets the page width follow the content, while the minimum width keeps lines from
            // wrapping inside 800 units, or 1600 for Logging.
            RichText_Console.Document.PageWidth = double.NaN;
            RichText_Console.Document.MinPageWidth = 800;
            // A type that is not listed keeps the title from the XAML and a hidden menu.
            switch (m_eType) {
                case EConsoleType.ConsoleType_Test:
                case EConsoleType.ConsoleType_Test2:
                    Title = "NIOS-Testconsole";
                    break;
                case EConsoleType.ConsoleType_RecoveryConsole:
                    Title = "Recovery-Console";
                    break;
                case EConsoleType.ConsoleType_Console:
                    Title = "NIOS-Console";
                    break;
                case EConsoleType.ConsoleType_Logging:
                    Title = "Logging";
                    Menu_Panel.Visibility = Visibility.Visible;
                    RichText_Console.Document.MinPageWidth = 1600;
                    break;
            }
            
            // The header contains only ASCII characters, so its UTF-8 bytes match its characters
            // one to one; the position after it is recorded once and never changes.
            byte[] buffer = Encoding.UTF8.GetBytes(c_strRtfHeader);
            m_HeaderStream.Write(buffer, 0, buffer.Length);
            m_loStreamPosAfterHeader = m_HeaderStream.Seek(0, SeekOrigin.End);
        }

        public void WriteStream(MemoryStream u_Stream) {
            CheckStreamSize();
            // Removes the previous fragment so the stream holds only the header plus the new
            // bytes.
            m_HeaderStream.SetLength(m_loStreamPosAfterHeader);
            // The caller's stream is read from its start whatever its position, and CopyTo leaves
            // it at its end.
            u_Stream.Seek(0, SeekOrigin.Begin);
            u_Stream.CopyTo(m_HeaderStream);
            m_HeaderStream.Seek(0, SeekOrigin.Begin);
            // An empty range at ContentEnd makes Load insert rather than replace, so each fragment
            // is appended after the existing text.
            var range = new TextRange(RichText_Console.Document.ContentEnd, RichText_Console.Document.ContentEnd);
            range.Load(m_HeaderStream, DataFormats.Rtf);
            if(m_MenuVM.AutoScroll) {
                RichText_Console.ScrollToEnd();
            }
        }

        public void ClearScreen() {
            m_HeaderStream.SetLength(m_loStreamPosAfterHeader);
            m_HeaderStream.Seek(0, SeekOrigin.Begin);
            // Loading the bare header over a range that spans the whole document replaces all text
            // with nothing.
            var range = new TextRange(RichText_Console.Document.ContentStart, RichText_Console.Document.ContentEnd);
            range.Load(m_HeaderStream, DataFormats.Rtf);
        }

        public void Backspace() {
            // The caret is moved to the end so that the symbol removed is always the last one,
            // wherever the user clicked.
            RichText_Console.CaretPosition = RichText_Console.CaretPosition.DocumentEnd;
            TextPointer start = RichText_Console.CaretPosition.GetPositionAtOffset(-1);
            TextPointer end = RichText_Console.CaretPosition;
            // At the very start of the document, GetPositionAtOffset(-1) returns null and nothing
            // is removed.
            if (end != null && start != null) {
                var range = new TextRange(start, end);
                range.Text = "";
            }
        }

        void CheckStreamSize() {
            // Offsets count WPF content symbols, including element edges, so the figure is larger
            // than the number of visible characters.
            int inCount = RichText_Console.Document.ContentStart.GetOffsetToPosition(RichText_Console.Document.ContentEnd);
            if(inCount > c_inMaxConsoleSize) {
                // Removes everything before the start of the line that holds the point a quarter
                // of the way in. With 12,000,000 symbols, the cut falls at the start of the line
                // containing offset 3,000,000, so whole lines go and roughly three quarters
                // remain.
                TextPointer end = RichText_Console.Document.ContentStart.GetPositionAtOffset(inCount / 4).GetLineStartPosition(0);
                if(end != null) {
                    var range = new TextRange(RichText_Console.Document.ContentStart, end);
                    range.Text = "";
                }
            }
        }

        private void RichText_Console_PreviewKeyUp(object sender, KeyEventArgs e) {
            // Reacts only to events raised by the console box itself.
            if (sender != null && sender as RichTextBox == RichText_Console) {
                switch (m_eType) {
                    case EConsoleType.ConsoleType_Logging:
                    case EConsoleType.ConsoleType_Test:
                    case EConsoleType.ConsoleType_Test2:
                    case EConsoleType.ConsoleType_RecoveryConsole:
                        // In these types, Back or Delete wipes the whole screen instead of
                        // deleting one character.
                        if(e.Key == Key.Back || e.Key == Key.Delete) {
                            ClearScreen();
                        }
                        break;
                    case EConsoleType.ConsoleType_Console:
                        if (e.Key == Key.Back) {
                            // In the interactive console, Back goes to the device as 8 (ASCII
                            // backspace) and Tab as 9 (ASCII tab), each as a one-byte string;
                            // e.Handled is left false.
                            sbyte[] chBuffer = new sbyte[] { 8 };
                            m_pCAMDeviceCtrl.WriteConsoleString(chBuffer);
                        }
                        else if (e.Key == Key.Tab) {
                            sbyte[] chBuffer = new sbyte[] { 9 };
                            m_pCAMDeviceCtrl.WriteConsoleString(chBuffer);
                        }
                        break;
                }
            }
        }

        private void RichText_Console_PreviewTextInput(object sender, TextCompositionEventArgs e) {
            if (sender != null && sender as RichTextBox == RichText_Console) {
                switch (m_eType) {
                    // Logging ignores typed text.
                    case EConsoleType.ConsoleType_Logging:
                        break;
                    case EConsoleType.ConsoleType_Console:
                        if (!string.IsNullOrEmpty(e.Text)) {
                            // Every char must fit a signed byte. "ab" becomes {97, 98}, but "é"
                            // (233) makes Convert.ToSByte throw, the break leaves the switch, and
                            // none of the input is sent.
                            int i = 0;
                            sbyte[] chBuffer = new sbyte[e.Text.Length];
                            try {
                                foreach (char ch in e.Text.ToCharArray()) {
                                    chBuffer[i++] = Convert.ToSByte(ch);
                                }
                            }
                            catch (OverflowException) {
                                break;
                            }
                            m_pCAMDeviceCtrl.WriteConsoleString(chBuffer);
                        }
                        break;
                    case EConsoleType.ConsoleType_Test:
                    case EConsoleType.ConsoleType_Test2:
                    case EConsoleType.ConsoleType_RecoveryConsole:
                    // Characters go to the callback one at a time, and only when a callback was
                    // supplied; the device control gets nothing in these types.
                    if (!string.IsNullOrEmpty(e.Text) && m_pIConsoleInputCallback != null) {
                            foreach (char ch in e.Text.ToCharArray()) {
                                m_pIConsoleInputCallback.OnChar(ch);
                            }
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Releases the scratch stream when the window closes.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e) {
            if (m_HeaderStream != null) {
                m_HeaderStream.Dispose();
            }
        }
    }
}
