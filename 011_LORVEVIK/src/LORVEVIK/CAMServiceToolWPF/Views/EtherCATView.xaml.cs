using DeviceCtrlSvrLib;
using TextMgrLib;

namespace LORVEVIK.CAMServiceToolWPF.Views
{
}
