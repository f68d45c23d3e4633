using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Windows.Input;
using System.Windows;
using System.Threading;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using DeviceCtrlSvrLib;
using System.Runtime.InteropServices;
using System.IO;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// This file contains the AMUOutputVM class.
    /// Interaction logic for AMUOutput.xaml
    /// </summary>
    public class AMUOutputVM : PagesBaseVM
    {
        /// <summary>
        /// Number of ramp steps per channel.
        /// </summary>
        private const int AMURampSteps = 256;
        /// <summary>
        /// Size of the ramp buffer for all channels.
        /// </summary>
        private const int AMURampBufferSize = 2048;
        /// <summary>
        /// The maximum AMU output value.
        /// </summary>
        private const double AMUMaxOutput = 4095.0;
        /// <summary>
        /// Facility flag enabled while output data is written.
        /// </summary>
        private const _EFacilities FacilitiesDataOutput = (_EFacilities)64;

        private _EAMUMode m_SelectedAMUModeItem;
        private List<_EAMUMode> m_AMUModeList = new List<_EAMUMode>();

        private double m_dbAMUPowerMax = 100;
        private double m_dbAMUPowerMin;
        private uint m_uiMaxNrOfChannels = 1;
        private uint m_uiOutputHeightPulses = 78394;
        private uint m_uiSyncDelay;
        private uint m_uiAutoAdvance;
        private uint m_uiPostAdvance;
        private int m_inNrOfChannels = 8;
        private uint m_uiPulseDelay;
        private bool m_boStatusBank1;
        private bool m_boStatusBank2;
        private bool m_boActive;
        private bool m_boProgrammingEVRARIA = true;
        private bool m_boProgrammingAMU = true;
        private string m_strDataFile = "Default";
        private uint m_uiTries = 3;
        private uint m_uiCurrent;
        private uint m_uiDelayedRows = (uint)int.MaxValue;
        private uint m_uiBufferedRows = (uint)int.MaxValue;
        private uint m_uiBufferedRowsTotal = (uint)int.MaxValue;

        /// <summary>
        /// The AMUOutput constructor.
        /// </summary>
        /// <param name="u_pCAMDeviceCtrl">
        /// TThe CAMDeviceControl reference,
        /// which must be passed by reference.
        /// </param>
        /// <param name="u_ServiceToolVM">
        /// The ServiceTo0lVM reference,
        /// which must be passed by reference.
        /// </param>
        /// <param name="u_boIsEmulation">
        /// The u_boIsEmulation is false.
        /// </param>
        public AMUOutputVM(ref CAMDeviceControl u_pCAMDeviceCtrl,
                              ref CAMServiceToolVM u_ServiceToolVM,
                              bool u_boIsEmulation) : 
                              base(ref u_pCAMDeviceCtrl,
                                     ref u_ServiceToolVM,
                                     u_boIsEmulation)
        {
            // The range cap of 8 matches AMURampBufferSize / AMURampSteps, so all channels fit in
            // the ramp buffer.
            MaxNrOfChannels = 8;

            InitLists();
        }


        /// <summary>
        /// Determines whether the getter or set commands
        /// should be enabled in the UI.  The purpose of this
        /// member variable is to block the user from editing
        /// parameters while an instrument parameter update is
        /// in progress.
        /// </summary>
        public override bool GetSetAllowed
        {
            get
            {
                return m_boGetSetAllowed;
            }
            set
            {
                // Block changing the GetSetAllowed to true if the 
                // DataOutputBgWorker is busy.
                value = value && m_ServiceToolVM.ServiceAccess;
                if (m_boGetSetAllowed != value)
                {
                    // Clearing is always allowed. Setting to true is allowed only when no
                    // data-output worker is running.
                    if ((value &&
                         ((m_DataOutputBgWorker == null) ||
                          (!m_DataOutputBgWorker.IsBusy))) || (!value))
                    {
                        m_boGetSetAllowed = value;
                        OnPropertyChanged("GetSetAllowed");
                    }
                }
            }
        }

        /// <summary>
        /// Max nr of channels getter/setter.
        /// </summary>
        public uint MaxNrOfChannels
        {
            get { return m_uiMaxNrOfChannels; }
            set
            {
                if (m_uiMaxNrOfChannels != value)
                {
                    m_uiMaxNrOfChannels = value;
                    OnPropertyChanged("MaxNrOfChannels");
                }
            }
        }

        /// <summary>
        /// Nr of channels getter/setter.
        /// </summary>
        public int NrOfChannels
        {
            get { return m_inNrOfChannels; }
            set
            {
                if (m_inNrOfChannels != value)
                {
                    m_inNrOfChannels = value;
                    OnPropertyChanged("NrOfChannels");
                }
            }
        }

        /// <summary>
        /// The AMUModeList of type List_EAMUMode.
        /// </summary>
        public List<_EAMUMode> AMUModeList
        {
            get { return m_AMUModeList; }
            set
            {
                if (m_AMUModeList != value)
                {
                    m_AMUModeList = value;
                    OnPropertyChanged("AMUModeList");
                }
            }
        }

        /// <summary>
        /// The selected AMU mode of type _EAMUMode.
        /// </summary>
        public _EAMUMode SelectedAMUMode
        {
            get
            {
                return m_SelectedAMUModeItem;
            }
            set
            {
                if (m_SelectedAMUModeItem != value)
                {
                    m_SelectedAMUModeItem = value;
                    OnPropertyChanged("SelectedAMUMode");
                }
            }
        }

        /// <summary>
        /// AMU min power getter/setter.
        /// </summary>
        public double AMUPowerMin
        {
            get { return m_dbAMUPowerMin; }
            set
            {
                if (m_dbAMUPowerMin != value)
                {
                    m_dbAMUPowerMin = value;
                    OnPropertyChanged("AMUPowerMin");
                }
            }
        }

        /// <summary>
        /// AMU max power.
        /// </summary>
        public double AMUPowerMax
        {
            get { return m_dbAMUPowerMax; }
            set
            {
                if (m_dbAMUPowerMax != value)
                {
                    m_dbAMUPowerMax = value;
                    OnPropertyChanged("AMUPowerMax");
                }
            }
        }
        
        /// <summary>
        /// AMU output height getter/setter.
        /// </summary>
        public uint OutputHeightPulses
        {
            get { return m_uiOutputHeightPulses; }
            set
            {
                if (m_uiOutputHeightPulses != value)
                {
                    m_uiOutputHeightPulses = value;
                    OnPropertyChanged("OutputHeightPulses");
                }
            }
        }

        /// <summary>
        /// Sync delay getter/setter.
        /// </summary>
        public uint SyncDelay
        {
            get { return m_uiSyncDelay; }
            set
            {
                if (m_uiSyncDelay != value)
                {
                    m_uiSyncDelay = value;
                    OnPropertyChanged("SyncDelay");
                }
            }
        }

        /// <summary>
        /// m_boProgrammingEVRARIA getter/setter.
        /// </summary>
        public bool IsProgrammingEVRARIA
        {
            get { return m_boProgrammingEVRARIA; }
            set
            {
                if (m_boProgrammingEVRARIA != value)
                {
                    m_boProgrammingEVRARIA = value;
                    OnPropertyChanged("IsProgrammingEVRARIA");
                }
            }
        }

        /// <summary>
        /// m_boProgrammingAMU getter/setter.
        /// </summary>
        public bool IsProgrammingAMU
        {
            get { return m_boProgrammingAMU; }
            set
            {
                if (m_boProgrammingAMU != value)
                {
                    m_boProgrammingAMU = value;
                    OnPropertyChanged("IsProgrammingAMU");
                }
            }
        }
    
        /// <summary>
        /// Auto advance getter/setter.
        /// </summary>
        public uint AutoAdvance
        {
            get { return m_uiAutoAdvance; }
            set
            {
                if (m_uiAutoAdvance != value)
                {
                    m_uiAutoAdvance = value;
                    OnPropertyChanged("AutoAdvance");
                }
            }
        }

        /// <summary>
        /// Post advance getter/setter.
        /// </summary>
        public uint PostAdvance
        {
            get { return m_uiPostAdvance; }
            set
            {
                if (m_uiPostAdvance != value)
                {
                    m_uiPostAdvance = value;
                    OnPropertyChanged("PostAdvance");
                }
            }
        }

        /// <summary>
        /// Data file text getter/setter.
        /// </summary>
        public string DataFileText
        {
            get { return m_strDataFile; }
            set
            {
                if (m_strDataFile != value)
                {
                    m_strDataFile = value;
                    OnPropertyChanged("DataFileText");
                }
            }
        }

        /// <summary>
        /// Pulse delay getter/setter.
        /// </summary>
        public uint PulseDelay
        {
            get { return m_uiPulseDelay; }
            set
            {
                if (m_uiPulseDelay != value)
                {
                    m_uiPulseDelay = value;
                    OnPropertyChanged("PulseDelay");
                }
            }
        }

        /// <summary>
        /// Tries getter/setter.
        /// </summary>
        public uint Tries
        {
            get { return m_uiTries; }
            set
            {
                if (m_uiTries != value)
                {
                    m_uiTries = value;
                    OnPropertyChanged("Tries");
                }
            }
        }

        /// <summary>
        /// Current getter/setter.
        /// </summary>
        public uint Current
        {
            get { return m_uiCurrent; }
            set
            {
                if (m_uiCurrent != value)
                {
                    m_uiCurrent = value;
                    OnPropertyChanged("Current");
                }
            }
        }

        /// <summary>
        /// Delayed rows getter/setter.
        /// </summary>
        public uint DelayedRows
        {
            get { return m_uiDelayedRows; }
            set
            {
                if (m_uiDelayedRows != value)
                {
                    m_uiDelayedRows = value;
                    OnPropertyChanged("DelayedRows");
                }
            }
        }

        /// <summary>
        /// Buffered rows getter/setter.
        /// </summary>
        public uint BufferedRows
        {
            get { return m_uiBufferedRows; }
            set
            {
                if (m_uiBufferedRows != value)
                {
                    m_uiBufferedRows = value;
                    OnPropertyChanged("BufferedRows");
                }
            }
        }

        /// <summary>
        /// Buffered rows total getter/setter.
        /// </summary>
        public uint BufferedRowsTotal
        {
            get { return m_uiBufferedRowsTotal; }
            set
            {
                if (m_uiBufferedRowsTotal != value)
                {
                    m_uiBufferedRowsTotal = value;
                    OnPropertyChanged("BufferedRowsTotal");
                }
            }
        }

        /// <summary>
        /// Status bank 1 getter/setter.
        /// </summary>
        public bool IsStatusBank1
        {
            get { return m_boStatusBank1; }
            set
            {
                if (m_boStatusBank1 != value)
                {
                    m_boStatusBank1 = value;
                    OnPropertyChanged("IsStatusBank1");
                }
            }
        }

        /// <summary>
        /// Status bank 2 getter/setter.
        /// </summary>
        public bool IsStatusBank2
        {
            get { return m_boStatusBank2; }
            set
            {
                if (m_boStatusBank2 != value)
                {
                    m_boStatusBank2 = value;
                    OnPropertyChanged("IsStatusBank2");
                }
            }
        }

        /// <summary>
        /// IsActive getter/setter.
        /// </summary>
        public bool IsActive
        {
            get { return m_boActive; }
            set
            {
                if (m_boActive != value)
                {
                    m_boActive = value;
                    OnPropertyChanged("IsActive");
                }
            }
        }

        private RelayCommand m_SetAMUCommand;
        /// <summary>
        /// Sets the _AMUParams.
        /// </summary>
        public ICommand SetAMUCommand
        {
            get
            {
                if (m_SetAMUCommand == null)
                {
                    m_SetAMUCommand = new RelayCommand(SetAMUParam);
                }
                return m_SetAMUCommand;
            }
        }

        /// <summary>
        /// Sync method which sets the _AMUParams.
        /// </summary>
        private void SetAMUParam()
        {
            // Nothing is set without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            try
            {
                Successful = false;
                GetSetAllowed = false;

                // With zero channels nothing is sent, but the call still counts as successful.
                if (NrOfChannels > 0)
                {
                    AMURamp amuRamp = new AMURamp();
                    int inIdx = 0;

                    // The default AMU output data value is 0.
                    amuRamp.ausRampsOfChannels = new ushort[AMURampBufferSize];

                    // The AMU power range in % of the voltage range.
                    double dbRange = AMUPowerMax - AMUPowerMin;

                    // Channels are packed one after another, 256 steps each. Eight channels fill
                    // the 2048-entry buffer exactly, and unused channels stay 0.
                    for (int ch = 0; ch < NrOfChannels; ch++)
                    {
                        for (int i = 0; i < AMURampSteps; i++)
                        {
                            // The percentage of the voltage range difference tells 
                            // us how to scale the AMU output value.
                            double dbPerc = AMUPowerMin + (dbRange * i) /
                                             (AMURampSteps - 1);
                            // The percentage is scaled to 0..4095 and truncated. For example, with
                            // 0 to 100 percent, step 128 is about 50.2 percent and gives 2055, and
                            // step 255 gives 4095.
                            ushort usOut = (ushort)(dbPerc * AMUMaxOutput / 100.0);
                            amuRamp.ausRampsOfChannels[inIdx++] = usOut;
                        }
                    }

                    m_pCAMDeviceCtrl.SetAMUParams_Managed(SelectedAMUMode, amuRamp,
                                                          (uint)NrOfChannels);
                }

                Successful = true;
                GetSetAllowed = true;

            }
            catch (Exception ex)
            {
                // Editing is unlocked again on failure. Successful stays false.
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.
                                          ExceptionToSPAException(ex));
            }
        }

        private RelayCommand<string> m_NrOfChannelsCommand;
        /// <summary>
        /// Manages the spinner box of the NrOfChannels.
        /// </summary>
        public ICommand NrOfChannelsCommand
        {
            get
            {
                if (m_NrOfChannelsCommand == null)
                {
                    m_NrOfChannelsCommand = new RelayCommand<string>(ChangeNrOfChannels);
                }
                return m_NrOfChannelsCommand;
            }
        }

        /// <summary>
        /// Setter for the spin control box (up/down arrow on the control) of 
        /// the number of channels in the AMUOutput.xaml page. 
        /// When the control scrolls past its max value or min value, 
        /// the value wraps around to the other end of the range.
        /// </summary>
        /// <param name="u_strChange">increment/decrement value</param>
        private void ChangeNrOfChannels(string u_strChange)
        {
            int inStep;
            if (Int32.TryParse(u_strChange, out inStep))
            {
                // NrOfChannels wraps around between 1 and MaxNrOfChannels.
                if ((NrOfChannels == 1) && (inStep < 0))
                {
                    NrOfChannels = (int)MaxNrOfChannels;
                }
                else if ((NrOfChannels == MaxNrOfChannels) && (inStep > 0))
                {
                    NrOfChannels = 1;
                }
                else
                {
                    NrOfChannels += inStep;
                }
            }
        }

        private RelayCommand m_WriteOutputParamsCommand;
        /// <summary>
        /// Writes the output params and data.
        /// </summary>
        public ICommand WriteOutputParamsCommand
        {
            get
            {
                if (m_WriteOutputParamsCommand == null)
                {
                    m_WriteOutputParamsCommand = new RelayCommand(WriteOutputParams);
                }
                return m_WriteOutputParamsCommand;
            }
        }

        /// <summary>
        /// Writes the output params and data.
        /// </summary>
        /// <remarks>The user can specify placement of print bytes.  
        /// This data can have up to 64K values.  
        /// Therefore, the way we writing the data requires all the internal 
        /// DLL interfaces to support writing an Output command longer than 64K.  
        /// This data can also come from a file.</remarks>
        private void WriteOutputParams()
        {
            // Nothing is written without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            try
            {
                Successful = false;
                // A second write is ignored while the worker still streams, because the two buffer
                // banks and the shared counter belong to the running job.
                if ((m_DataOutputBgWorker != null) && (m_DataOutputBgWorker.IsBusy))
                {
                    return;
                }
                ushort[] ausRowData = null;
                // Counts 16-bit words: it is the length of ausRowData that is actually
                // sent, and is doubled wherever a byte size is needed.
                uint uiNrOfWords = 0; // == nr of ushort rows
                // Program the AMU params if isProgrammingAMU is true.
                if (IsProgrammingAMU)
                {
                    // This runs before GetSetAllowed is cleared here. SetAMUParam sets it back to
                    // true on its own, which the setter allows only because the worker is known to
                    // be idle at this point.
                    SetAMUParam();
                }
                
                // Stays false until DataOutputBgWorker_RunWorkerCompleted, the catch below, or the
                // end of this method when no worker was started. The setter refuses true while the
                // worker is busy, so nothing in between can re-enable editing.
                GetSetAllowed = false;

                _OutputParams outputParams = new _OutputParams();
                outputParams.uiOutputHeightPulses = OutputHeightPulses;
                outputParams.uiPulseDelay100Us = PulseDelay;
                // EVRARIA pulses mirror the output height when EVRARIA programming is on, otherwise none
                // are requested.
                outputParams.uiEVRARIAPulses = IsProgrammingEVRARIA ?
                                outputParams.uiOutputHeightPulses : 0;

                // Data output might be requested even if the output height is zero.
                if (outputParams.uiOutputHeightPulses > 0)
                {
                    _TriggerParams triggerParams = new _TriggerParams();
                    triggerParams.uiAutoAdvanceSteps = AutoAdvance;
                    triggerParams.uiPostAdvanceSteps = PostAdvance;
                    triggerParams.uiSyncDelayPixel = SyncDelay;
                    // Determine the AMU output data.
                    // Output data from file or generated
                    if (File.Exists(DataFileText))
                    {
                        using (StreamReader reader = new StreamReader(DataFileText))
                        {
                            // The file length in bytes is an upper bound on the number of
                            // non-empty lines, so the array can never overflow. Only the first
                            // uiNrOfWords entries are valid.
                            ausRowData = new ushort[reader.BaseStream.Length];
                            while (reader.Peek() >= 0)
                            {
                                // Read one line at a time (32bit + '\r\n' max => acceptable)
                                string line = reader.ReadLine();

                                // Blank lines are skipped and do not produce a data word.
                                if (!string.IsNullOrEmpty(line))
                                {
                                    line = line.Replace("0x", "");
                                    if (line.Length > 4)
                                    {
                                        // Only the first four hex digits of each line are kept.
                                        // For example, "0x1234ABCD" becomes "1234" and then
                                        // 0x1234. Non-hex text makes Convert.ToUInt16 throw, and
                                        // the outer catch reports it.
                                        line = line.Remove(4, line.Length - 4);
                                    }

                                    ushort uwData = Convert.ToUInt16(line, 16);
                                    ausRowData[uiNrOfWords++] = uwData;
                                }
                            }
                        }
                    }
                    else
                    {
                        switch (SelectedAMUMode)
                        {
                            case _EAMUMode.AMUMode1:
                                // One bit per pulse, with the word count rounded up. For example,
                                // 78394 pulses give (15 + 78394) / 16 = 4900 words. Even pulses
                                // set their bit, so full words read 0xAAAA.
                                uiNrOfWords = (15 + outputParams.uiOutputHeightPulses) / (sizeof(ushort) * 8);
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 == 0)
                                    {
                                        ausRowData[i / (sizeof(ushort) * 8)] |= (ushort)(0x8000 >> (int)(i % (sizeof(ushort) * 8)));
                                    }
                                }
                                break;
                            case _EAMUMode.AMUMode2:
                                // Four pulses per word, rounded up. For example, 78394 pulses give
                                // (3 + 78394) / 4 = 19599 words. Only even pulses reach the
                                // shifts, so each shift is 0 or 2 bits.
                                uiNrOfWords = (3 + outputParams.uiOutputHeightPulses) / (sizeof(ushort) * 2);
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 == 0)
                                    {
                                        // For i % 4 == 0 this sets 0x8888, and for i % 4 == 2 it
                                        // sets 0x2222. A word holding both reads 0xAAAA.
                                        ausRowData[i / (sizeof(ushort) * 2)] |= (ushort)(0x8000 >> (int)(i % (sizeof(ushort) * 2)));
                                        ausRowData[i / (sizeof(ushort) * 2)] |= (ushort)(0x0800 >> (int)(i % (sizeof(ushort) * 2)));
                                        ausRowData[i / (sizeof(ushort) * 2)] |= (ushort)(0x0080 >> (int)(i % (sizeof(ushort) * 2)));
                                        ausRowData[i / (sizeof(ushort) * 2)] |= (ushort)(0x0008 >> (int)(i % (sizeof(ushort) * 2)));
                                    }
                                }
                                break;
                            case _EAMUMode.AMUMode4:
                                // Sixteen words per pulse. For example, 78394 pulses give 1254304
                                // words, which is far above 64K. Every even pulse is all ones and
                                // every odd pulse stays zero.
                                uiNrOfWords = 16 * outputParams.uiOutputHeightPulses;
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 == 0)
                                    {
                                        for (uint j = 0; j < 16; j++)
                                        {
                                            ausRowData[i * 16 + j] = 0xffff;
                                        }
                                    }
                                }
                                break;
                            case _EAMUMode.AMUMode3:
                                // Two pulses per word, rounded up. For example, 78394 pulses give
                                // 39197 words. Only even pulses are set and i % 2 is then 0, so
                                // the shifts never move a bit and each word gets 0xAA0A | 0x00A0 =
                                // 0xAAAA.
                                uiNrOfWords = (1 + outputParams.uiOutputHeightPulses) / 2;
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 == 0)
                                    {
                                        ausRowData[i / 2] |= (ushort)(0x02 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x08 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x20 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x80 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x200 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x800 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x2000 >> (int)(i % 2));
                                        ausRowData[i / 2] |= (ushort)(0x8000 >> (int)(i % 2));
                                    }
                                }
                                break;
                            case _EAMUMode.BinaryCounter:
                                // Same word count as AMUMode3, but each even pulse fills its whole
                                // word with 0xFFFF.
                                uiNrOfWords = (1 + outputParams.uiOutputHeightPulses) / 2;
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 == 0)
                                    {
                                        ausRowData[i / 2] |= 0xffff;
                                    }
                                }
                                break;
                            case _EAMUMode.ASCII:
                                // Client print string should not exceed 64kB
                                uiNrOfWords = (1 + outputParams.uiOutputHeightPulses) / 2;
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    if (i % 2 > 0)
                                    {
                                        ausRowData[i / 2] |= (ushort)((i % 256) << 8);
                                    }
                                    else
                                    {
                                        ausRowData[i / 2] |= (ushort)(i % 256);
                                    }
                                }
                                break;
                            case _EAMUMode.ASCIIExtended:
                                // Client print string should not exceed 64kB
                                uiNrOfWords = outputParams.uiOutputHeightPulses;
                                ausRowData = new ushort[uiNrOfWords];
                                for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                {
                                    ausRowData[i] = (ushort)((i % 256) << 8 | (i % 256));
                                }
                                break;
                            case _EAMUMode.PrinterSlot1:
                            case _EAMUMode.PrinterSlot2:
                            case _EAMUMode.PrinterSlot3:
                            case _EAMUMode.PrinterSlot4:
                            case _EAMUMode.PrinterSlot5:
                            case _EAMUMode.PrinterSlot6:
                            case _EAMUMode.PrinterSlot7:
                            case _EAMUMode.PrinterSlot8:
                            case _EAMUMode.PrinterSlot9:
                            case _EAMUMode.PrinterSlot10:
                            case _EAMUMode.PrinterSlot11:
                            case _EAMUMode.PrinterSlot12:
                            case _EAMUMode.PrinterSlot13:
                                // Client print string should not exceed 64kB
                                uiNrOfWords = outputParams.uiOutputHeightPulses;
                                break;
                            case _EAMUMode.PrinterSlotW:
                                {
                                    // Client print string should not exceed 64kB
                                    uiNrOfWords = 3 * ((1 + outputParams.uiOutputHeightPulses) / 2);
                                    ausRowData = new ushort[uiNrOfWords];
                                    uint j = 0;
                                    for (uint i = 0; i < outputParams.uiOutputHeightPulses; i++)
                                    {
                                        ausRowData[j++] = (ushort)((i % 256) << 8 | (i % 256));
                                        ausRowData[j] = (ushort)((i % 256));
                                        i++;
                                        // With an odd height the last pass reads i == height. This
                                        // only feeds the value, not the index, and the index j
                                        // stays within 3 * pairs.
                                        ausRowData[j++] |= (ushort)((i % 256) << 8);
                                        ausRowData[j++] = (ushort)((i % 256) << 8 | (i % 256));
                                    }
                                    break;
                                }
                            default:
                                break;
                        }
                    }

                    // When the count is zero, for example in a mode with no pattern branch,
                    // nothing is sent to the device.
                    if (uiNrOfWords > 0)
                    {
                        // Set output queue mode to thread mode 
                        // _EOutputQueueMode.OutputQueueModeThread = 0.
                        m_pCAMDeviceCtrl.SetOutputQueueMode(_EOutputQueueMode.OutputQueueModeThread);

                        // Nr of bytes to program.
                        outputParams.uiRecommendedDataSize = uiNrOfWords * sizeof(ushort);
                        m_pCAMDeviceCtrl.SetOutputParams(ref outputParams);

                        //  Need to provide enough space to store all command info to get the 
                        //  hardware to send out max data continually without stopping
                        //  until told to stop.
                        uint uiSizeOfCommandHeader = (uint)Marshal.SizeOf(triggerParams);
                        // Each bank holds the trigger header followed by the data words at 2 bytes
                        // each. For example, 4900 words take 9800 data bytes plus the header size.
                        uint uiBufferBankSize = uiSizeOfCommandHeader + 2 * uiNrOfWords;

                        // Allocate variables used to move data to the driver, which is running in 
                        // a background worker thread
                        SDataOutputThreadParams dataOutputThreadParams;

                        // Create an array to hold trigger parms and then data
                        dataOutputThreadParams.pucBufferBankA = new byte[uiBufferBankSize];
                        // Two identical banks are needed so that the worker can alternate them,
                        // keeping the hardware fed without a gap between writes.
                        dataOutputThreadParams.pucBufferBankB = new byte[uiBufferBankSize];

                        // Copy the output parms
                        NativeConverter.CopyStructToArray(ref triggerParams,
                                                          ref dataOutputThreadParams.pucBufferBankA, 0);
                        NativeConverter.CopyStructToArray(ref triggerParams,
                                                          ref dataOutputThreadParams.pucBufferBankB, 0);

                        // Now copy the data
                        if ((ausRowData != null) && (ausRowData.Length != 0))
                        {
                            Buffer.BlockCopy(ausRowData, 0, dataOutputThreadParams.pucBufferBankA,
                                                (int)uiSizeOfCommandHeader, sizeof(ushort) * (int)uiNrOfWords);
                            Buffer.BlockCopy(ausRowData, 0, dataOutputThreadParams.pucBufferBankB,
                                                (int)uiSizeOfCommandHeader, sizeof(ushort) * (int)uiNrOfWords);
                        }
                        else
                        {
                            // Without row data, bank A is filled with 0xAA and bank B with 0x55,
                            // so the two banks differ in the output. The last two bytes of each
                            // bank are then cleared.
                            for (uint t = uiSizeOfCommandHeader; t < uiBufferBankSize; t++)
                            {
                                dataOutputThreadParams.pucBufferBankA[t] = 0xAA;
                                dataOutputThreadParams.pucBufferBankB[t] = 0x55;
                            }
                            dataOutputThreadParams.pucBufferBankA[uiBufferBankSize - 1] = 0x00;
                            dataOutputThreadParams.pucBufferBankA[uiBufferBankSize - 2] = 0x00;
                            dataOutputThreadParams.pucBufferBankB[uiBufferBankSize - 1] = 0x00;
                            dataOutputThreadParams.pucBufferBankB[uiBufferBankSize - 2] = 0x00;
                        }

                        // The worker is created once and reused, so its handlers are attached only
                        // once.
                        if (m_DataOutputBgWorker == null)
                        {
                            m_DataOutputBgWorker = new BackgroundWorker();
                            m_DataOutputBgWorker.DoWork +=
                                                new DoWorkEventHandler(DataOutputBgWorker_DoWork);
                            m_DataOutputBgWorker.RunWorkerCompleted +=
                                                new RunWorkerCompletedEventHandler(
                                                    DataOutputBgWorker_RunWorkerCompleted);
                        }
                        // Number of booleans times to run through background write loop
                        m_lDataOutputCounter = Tries;

                        m_DataOutputBgWorker.RunWorkerAsync(dataOutputThreadParams);

                    }// Nr of bytes to program
                }
                // Unlocks editing when no worker was started. The setter refuses this while one runs.
                GetSetAllowed = true;
            }
            catch (Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.
                                          ExceptionToSPAException(ex));
            }
        }
        

        /// <summary>
        /// Structure to hold info passed to background thread.
        /// </summary>
        private struct SDataOutputThreadParams
        {
            // Need to at least have two output banks
            // Bank A = Left bank
            // Bank B = Right bank
            public byte[] pucBufferBankA;
            public byte[] pucBufferBankB;
        }

        /// <summary>
        /// Use this to keep track of number of times through write command and
        /// allow background thread to interact with Form.
        /// </summary>
        private long m_lDataOutputCounter;
        /// <summary>
        /// Use to enable output data to have multiple buffers to eliminate discontinuities.
        /// </summary>
        private BackgroundWorker m_DataOutputBgWorker;

        /// <summary>
        /// Background worker which writes the buffer banks to the device.
        /// </summary>
        private void DataOutputBgWorker_DoWork(object sender,
            DoWorkEventArgs e)
        {
            // Runs on a worker thread. The banks are read-only here, and the counter is shared
            // with the UI only through Interlocked.
            SDataOutputThreadParams dataOutputThreadParams =
                (SDataOutputThreadParams)e.Argument;

            bool boBufferEmpty = true;
            
            Exception ex = null;
            // Loop to allow both buffer banks to be written out,
            // so that we can get continuous bytes written out.
            try
            {
                // This flag stays set for the whole write loop. RunWorkerCompleted clears it on
                // success and on failure.
                m_pCAMDeviceCtrl.SetFacilities(FacilitiesDataOutput);
                bool boBufferA = true;
                long lDataOutputCounter;
                do
                {
                    // The value is read back from the decrement itself, so the loop test and the
                    // UI progress use the same count.
                    lDataOutputCounter =
                    Interlocked.Decrement(ref m_lDataOutputCounter);

                    if (boBufferA == true)
                    {
                        m_pCAMDeviceCtrl.Write_Managed(dataOutputThreadParams.pucBufferBankA);
                        boBufferA = false;
                    }
                    else
                    {
                        m_pCAMDeviceCtrl.Write_Managed(dataOutputThreadParams.pucBufferBankB);
                        boBufferA = true;
                    }

                    // If out of data stop writes, ignore the error, it will show up later
                    // when we finish writing our bytes.
                    // Check status
                    // Once we ge error us, we stop writing to the fpga
                    _HardwareInfo info = new _HardwareInfo();
                    m_pCAMDeviceCtrl.GetHardwareInfo(ref info);
                    // Writing stops early as soon as the device reports the output-OK status bit.
                    // Otherwise it ends when the counter reaches zero.
                    if (NativeConverter.IsBitSet(_EDeviceStatusBits.OutputOkStatus, info.abyDeviceStatus))
                    {
                        boBufferEmpty = false;
                    }
                } while ((0L < lDataOutputCounter) && (boBufferEmpty == true));
            }
            catch (Exception ex1)
            {
                ex = ZaldavexExceptions.ExceptionToSPAException(ex1);
            }

            // Solid mode is chosen only if every write succeeded and the status bit was never
            // seen. Any exception, or an early stop, leaves the queue idle.
            m_pCAMDeviceCtrl.SetOutputQueueMode((ex == null) && boBufferEmpty ? 
                    _EOutputQueueMode.OutputQueueModeSolid : _EOutputQueueMode.OutputQueueModeIdle);

            // Wait till done.
            _OutputStatus outputStatusFinal = new _OutputStatus();
            // The worker waits until the hardware has finished emitting, even after an error. This
            // way RunWorkerCompleted re-enables the page only when the output is inactive.
            do
            {
                m_pCAMDeviceCtrl.GetOutputStatus(ref outputStatusFinal, 0);
                m_ServiceToolVM.DoIdle(0);
            } while (outputStatusFinal.boOutputActive != 0);

            if (ex != null)
            {
                // A rethrown exception reaches RunWorkerCompleted as e.Error and is shown there on
                // the UI thread.
                throw ex;
            }
            else
            {
                e.Result = true;
            }
        }

        /// <summary>
        /// Track background worker thread finish - for exception handling.
        /// </summary>
        private void DataOutputBgWorker_RunWorkerCompleted(object sender,
                                                       RunWorkerCompletedEventArgs e)
        {
            try
            {
                if ((e.Cancelled == false) && (e.Error != null))
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(e.Error));
                }

                // Adding zero is an atomic read of the 64-bit counter. Current is the number of
                // bank writes done. For example, Tries 3 and 1 remaining gives 2.
                Current = Tries - (uint)Interlocked.Add(ref m_lDataOutputCounter, 0);
                m_pCAMDeviceCtrl.SetFacilities(0);
                // The queue returns to thread mode so that the next WriteOutputParams starts from
                // the same state.
                m_pCAMDeviceCtrl.SetOutputQueueMode(_EOutputQueueMode.OutputQueueModeThread);
                // BackgroundWorker clears IsBusy before this event runs, so the guarded setter
                // accepts true here.
                GetSetAllowed = true;
            }
            catch (Exception ex)
            {
                // Even if the completion steps fail, the facility flag is cleared and editing is
                // unlocked so that the page does not stay blocked.
                m_pCAMDeviceCtrl.SetFacilities(0);
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
            }
        }

        private RelayCommand m_GetDataFileCommand;
        /// <summary>
        /// Gets the data file.
        /// </summary>
        public ICommand GetDataFileCommand
        {
            get
            {
                if (m_GetDataFileCommand == null)
                {
                    m_GetDataFileCommand = new RelayCommand(GetDataFile);
                }
                return m_GetDataFileCommand;
            }
        }

        /// <summary>
        /// Sync method which gets the data file.
        /// </summary>
        private void GetDataFile()
        {
            try
            {
                Successful = false;
                GetSetAllowed = false;

                string[] astrFilters = new string[1];
                astrFilters[0] = "Text Files (*.txt)|*.txt||";
                SelectFileDialog dlg = new SelectFileDialog("",
                                                            astrFilters,
                                                            true,
                                                            true,
                                                            false,
                                                            false,
                                                            false,
                                                            0,
                                                            CAMInterOpLib._EPDFLicenseMode.PDFLicenseMode_NoPDF,
                                                            FileSelectOptions.None,
                                                            true,
                                                            false);

                if (dlg.ShowDialog() == true)
                {
                    DataFileText = dlg.SelectedFileAndExtension;
                }
                Successful = true;
                GetSetAllowed = true;
            }
            catch (Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.
                                          ExceptionToSPAException(ex));
            }
        }

        private RelayCommand m_GetOutputStatusCommand;
        /// <summary>
        /// Gets the OutputStatus upon click and on UI timer.
        /// </summary>
        public ICommand GetOutputStatusCommand
        {
            get
            {
                if (m_GetOutputStatusCommand == null)
                {
                    m_GetOutputStatusCommand = new RelayCommand(GetOutputStatus);
                }
                return m_GetOutputStatusCommand;
            }
        }

        /// <summary>
        /// Sync method which gets the OutputStatus.
        /// </summary>
        private void GetOutputStatus()
        {
            try
            {
                Successful = false;
                GetSetAllowed = false;

                _OutputStatus outputStatus = new _OutputStatus();

                // The second argument is passed as 0, the same value the worker's wait loop uses.
                m_pCAMDeviceCtrl.GetOutputStatus(ref outputStatus, 
                                                 Convert.ToSByte(false));        
                // Any bank other than PA or PB clears both indicators.
                if (outputStatus.eBankId == _EBankId.PA)
                {
                    IsStatusBank1 = true;
                    IsStatusBank2 = false;
                }
                else if (outputStatus.eBankId == _EBankId.PB)
                {
                    IsStatusBank1 = false;
                    IsStatusBank2 = true;
                }
                else
                {
                    IsStatusBank1 = false;
                    IsStatusBank2 = false;
                }

                DelayedRows = outputStatus.uiDelayedRowsAbsolute;
                BufferedRows = outputStatus.uiBufferedRows;      
                BufferedRowsTotal = outputStatus.uiMaxBufferedRows;
                IsActive = Convert.ToBoolean(outputStatus.boOutputActive);

                Successful = true;
                GetSetAllowed = true;
            }
            catch (Exception ex)
            {
                GetSetAllowed = true;
                ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.
                                          ExceptionToSPAException(ex));
            }
        }

        /// <summary>
        /// Initializes the control lists.
        /// </summary>
        private void InitLists()
        {
            // Ignore the _EAMUmode.AMUModeLast enum value.
            List<_EAMUMode> amuModeList = new List<_EAMUMode>();
            // Enum.Parse of the numeric text yields each value from 0 up to, but not including,
            // AMUModeLast.
            for (int i = 0; i < (int)_EAMUMode.AMUModeLast; i++)
            {
                amuModeList.Add((_EAMUMode)Enum.Parse(typeof(_EAMUMode), i.ToString()));
            }

            AMUModeList = amuModeList;
            // Set default combo box selection to AMUMode3.
            SelectedAMUMode = _EAMUMode.AMUMode3;
        }

        /// <summary>
        /// Update method.
        /// </summary>
        /// <param name="u_deviceStatusBits">
        /// The _EDeviceStatusBit array reference in byte format,
        /// which must be passed by reference.
        /// </param>
        public override void Update(ref byte[] u_deviceStatusBits)
        {
            // Status is polled while the page timer runs, and also while the worker streams, so
            // progress keeps updating when the timer is off.
            if ((TimerActivated == true) ||
                ((m_DataOutputBgWorker != null) && (m_DataOutputBgWorker.IsBusy)))
            {
                GetOutputStatus();

                if ((m_DataOutputBgWorker != null) && (m_DataOutputBgWorker.IsBusy))
                {
                    // Same atomic read as at completion, giving the live count of bank writes
                    // done.
                    Current = Tries - (uint)Interlocked.Add(ref m_lDataOutputCounter, 0);
                }
            }
        }

        /// <summary>
        /// Releases all reference interfaces 
        /// held by this AmuOutput class.
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            m_pCAMDeviceCtrl = null;
        }

    }
}
