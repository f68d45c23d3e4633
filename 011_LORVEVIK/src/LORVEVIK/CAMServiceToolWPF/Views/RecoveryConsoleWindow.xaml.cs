/*
 * Enumerates console kinds numbered 0 through 4 in declaration order, from logging at 0 to the
 * recovery console at 4.
 */
using DeviceCtrlSvrLib;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using TextMgrLib;


namespace LORVEVIK.CAMServiceToolWPF.Views
{
    public enum EConsoleType
    {
        ConsoleType_Logging = 0,
        ConsoleType_Console,
        ConsoleType_Test,
        ConsoleType_Test2,
        ConsoleType_RecoveryConsole,
    }   
}
