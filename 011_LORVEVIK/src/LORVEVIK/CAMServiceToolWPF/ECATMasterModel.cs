/*
 * Declares shared EtherCAT types: slave groupings, operating modes whose Description attributes
 * hold their display text, and a callback contract for single console characters.
 */
using System.ComponentModel;
using System.Windows;
using System.Timers;
using System.Collections.Concurrent;
using System.Windows.Controls.Primitives;
using System.Windows.Threading;
using DeviceCtrlSvrLib;
using LORVEVIK.CAMServiceToolWPF;
using LORVEVIK.CAMServiceToolWPF.Views;

namespace LORVEVIK.CAMServiceToolWPF
{
    public enum  EtherCATSlaveGroups
    {
        /// <summary>
        /// Only None is fixed at 0, and later members count up by one, so DriveY is 1 and DriveXY
        /// is 10.
        /// </summary>
        ECATGroup_None = 0,
        ECATGroup_DriveY,
        ECATGroup_TailstockForceSensor,
        ECATGroup_DualZAxis,
        ECATGroup_PrintformMeasurement,
        ECATGroup_SingleZAxis,
        ECATGroup_Break,
        ECATGroup_DriveX,
        ECATGroup_4PinBox,
        ECATGroup_6PinBox,
        ECATGroup_DriveXY
    };

    public enum EtherCATSlaveOPMode
    {
        [Description("DISABLED")]
        Disabled = 0,
        [Description("INIT")]
        Init = 1,
        [Description("PREOP")]
        PreOp = 2,
        [Description("BOOT")]
        Boot = 3,
        [Description("SAFEOP")]
        SafeOp = 4,
        /// <summary>
        /// Op is 8, not 5, because these values follow the EtherCAT state codes rather than
        /// counting up.
        /// </summary>
        [Description("OP")]        
        Op = 8,
    };
    public interface IConsoleInputChar
    {
        void OnChar(char u_chChar);
    }
}
