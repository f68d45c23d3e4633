/*
 * Backs the PLC I/O page. It keeps display lists of digital and analog inputs and outputs, fills
 * them through CAMDeviceControl's GetSafetyPLCStd* calls, and writes one chosen output back
 * through SetSafetyPLCStd*. The constructor reads the device type, sets the availability flag of
 * each _Beckhoff group, builds the lists and reads them once. Later reads come from Update on the
 * timer or from GetCommand. Which lists are read depends on the service tool's PLC type flags and
 * on those availability flags. A change of device type, or of the names switch, rebuilds every
 * list and reads it again.
 */
using System;
using System.Windows.Input;
using DeviceCtrlSvrLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Viewmodel for the view of the plc i/o page.
    /// Holds all methods and attributes needed for the display of the Plc i/o information and allowes oper5ation with the View.
    /// </summary>
    public class PLCIOVM : PagesBaseVM
    {
        #region Attributes
        /// <summary>
        /// Lowest device type with a row in the PropNamesPerDevice tables. InitIOItems subtracts it
        /// from the current device type to get the row, so FirstDeviceID itself maps to row 0 and
        /// the next enum value maps to row 1.
        /// </summary>
        public const _EDeviceTypeID FirstDeviceID = _EDeviceTypeID.DeviceTypeID_DLE861XF;

        /// <summary>
        /// Device type the lists were last built for. DisplayNamesAllowed compares it with a fresh
        /// hardware query and rebuilds everything when they differ. InitIOItems picks its name row
        /// from this cached value, not from a fresh query.
        /// </summary>
        _EDeviceTypeID m_eCurrentDeviceID;

        /// <summary>
        /// Names switch as last accepted by the DisplayNames setter. It is stored as true only when
        /// the device queried at that moment had a row in the name tables.
        /// </summary>
        bool m_boDisplayNames;

        /// <summary>
        /// Lists read only in the PLCTypeSiemens branch of UpdateDigitalInputs. DigitalInputs1 and
        /// 2 are read only when PLCTypeVariLEX is set and PLCTypeLEN is not. DigitalInputs3 is read
        /// on every pass through that branch.
        /// </summary>
        DisplayedIOList m_DigitalInputs1;
        DisplayedIOList m_DigitalInputs2;
        DisplayedIOList m_DigitalInputs3;

        /// <summary>
        /// DigitalOutputs1 belongs to PLCTypeLEN, 2 to 4 belong to PLCTypeVariLEX and 5 belongs to
        /// PLCTypeSiemens. The same split applies to reading in UpdateDigitalOutputs and to
        /// building the combined DigitalOutputs list.
        /// </summary>
        DisplayedIOList m_DigitalOutputs1;
        DisplayedIOList m_DigitalOutputs2;
        DisplayedIOList m_DigitalOutputs3;
        DisplayedIOList m_DigitalOutputs4;
        DisplayedIOList m_DigitalOutputs5;

        /// <summary>
        /// Each _Beckhoff digital list is read and added to DigitalOutputs only while its matching
        /// BeckhoffDI*_Available or BeckhoffDO*_Available flag is true. UpdateIOs sets those flags
        /// from the device type.
        /// </summary>
        DisplayedIOList m_DigitalInputs1_Beckhoff;
        DisplayedIOList m_DigitalInputs2_Beckhoff;
        DisplayedIOList m_DigitalInputs3_Beckhoff;
        DisplayedIOList m_DigitalInputs4_Beckhoff;

        DisplayedIOList m_DigitalOutputs1_Beckhoff;
        DisplayedIOList m_DigitalOutputs2_Beckhoff;
        DisplayedIOList m_DigitalOutputs3_Beckhoff;
        DisplayedIOList m_DigitalOutputs4_Beckhoff;

        /// <summary>
        /// Currently chosen output per list. For "DO", SetCall writes the first of these five that
        /// is not null, checked in the order 1 to 5. SelectedDO1 holds the preselection for both
        /// DigitalOutputs1 and DigitalOutputs1_Beckhoff.
        /// </summary>
        DisplayedIO m_SelectedDO1;
        DisplayedIO m_SelectedDO2;
        DisplayedIO m_SelectedDO3;
        DisplayedIO m_SelectedDO4;
        DisplayedIO m_SelectedDO5;

        /// <summary>
        /// Both start true. They are cleared only while SetDigitalValue or SetAnalogValue runs and
        /// are set back at the end of those methods.
        /// </summary>
        bool m_boSetDOAllowed = true;
        bool m_boSetAOAllowed = true;

        DisplayedIOList m_AnalogInputs;

        /// <summary>
        /// Read in the PLCTypeBeckhoff branch of UpdateAnalogInputs. The plain AnalogInputs list
        /// above is read in the PLCTypeSiemens branch.
        /// </summary>
        DisplayedIOList m_AnalogInputs_Beckhoff;

        /// <summary>
        /// The only analog output list. UpdateAnalogOutputs reads it only for PLCTypeBeckhoff and
        /// only while the hot-connect status is valid. SetAnalogValue writes read-back results into
        /// it.
        /// </summary>
        DisplayedIOList m_AnalogOutputs_Beckhoff;

        /// <summary>
        /// Chosen analog output. SetCall("AO") writes SetValueAO and SetForcedAO to its Prop.ID.
        /// </summary>
        DisplayedIO m_SelectedAO;

        /// <summary>
        /// Value and force flag that SetDigitalValue sends. Selecting a digital output preloads
        /// m_boSetValueDO with that output's ValueBool. The force flag keeps whatever the user last
        /// set.
        /// </summary>
        bool m_boSetValueDO;
        bool m_boSetForcedDO;

        /// <summary>
        /// Analog counterpart. Selecting an output preloads m_dbSetValueAO from its ValueReal, and
        /// m_boSetForcedAO is left as it was.
        /// </summary>
        double m_dbSetValueAO;
        bool m_boSetForcedAO;

        /// <summary>
        /// Created on the first read of GetCommand or SetCommand and reused after that. The string
        /// parameter passed to each command selects the group to act on.
        /// </summary>
        RelayCommand<String> m_GetCommand;
        RelayCommand<String> m_SetCommand;

        #endregion //Attributes

        #region  Constructor
        /// <summary>
        /// The references are passed to the base constructor. This class then works through the
        /// inherited m_pCAMDeviceCtrl and m_ServiceToolVM, and through IsEmulation for the write
        /// read-back.
        /// </summary>
        public PLCIOVM(ref CAMDeviceControl u_pCAMDeviceCtrl, ref CAMServiceToolVM u_ServiceToolVM, bool u_boIsEmulation)
            : base(ref u_pCAMDeviceCtrl, ref u_ServiceToolVM, u_boIsEmulation)
        {
            // The query is seeded with the device type the service tool already holds. Whatever
            // GetHardwareInfo leaves in eDeviceTypeID is taken as the current device.
            _HardwareInfo l_HardwareInfo = new _HardwareInfo();
            l_HardwareInfo.eDeviceTypeID = u_ServiceToolVM.HWInfo.DeviceTypeID;
            m_pCAMDeviceCtrl.GetHardwareInfo(ref l_HardwareInfo);

            m_eCurrentDeviceID = l_HardwareInfo.eDeviceTypeID;

            // Order matters. UpdateIOs(device) sets the availability flags first. InitIOItems then
            // builds the lists the readers index into. Only after that can UpdateIOs() read
            // values. m_boDisplayNames is still false here, so DisplayNames is false and every
            // list starts with the plain Prop entries.
            UpdateIOs(m_eCurrentDeviceID);
            InitIOItems(DisplayNames);

            // First read of all four groups. Each reader returns at once when no CAMDeviceControl
            // is set, or when the PLC type flags give it nothing to read.
            UpdateIOs();
        }
        #endregion //Constructor

        #region Methods
        /// <summary>
        /// Gets or sets the DisplayNames property does update the values
        /// </summary>
        public bool DisplayNames
        {
            get
            {
                // Names are shown only if they were requested and the device queried right now has
                // a row in the name tables. The device is queried again on every read.
                return (m_boDisplayNames && HasIONames(GetCurrentDeviceID()));
            }

            set
            {
                // A request for names on a device without a row in the name tables is stored as
                // false, so the switch cannot stay on for those devices. DisplayNamesAllowed first
                // takes up a change of the device type, so the lists below are built with the name
                // rows of the device queried now, not of the cached one.
                bool l_boNamesActivated = value && DisplayNamesAllowed;
                //Update only if required
                if (m_boDisplayNames != l_boNamesActivated)
                {
                    m_boDisplayNames = l_boNamesActivated;
                    OnPropertyChanged("DisplayNames");

                    // Rebuilds every list from either the name rows or the plain Prop entries. The
                    // four readers then fill the rebuilt lists with values read now, so the switch
                    // never shows lists without current readings.
                    InitIOItems(DisplayNames);

                    UpdateDigitalInputs();
                    UpdateDigitalOutputs();
                    UpdateAnalogInputs();
                    UpdateAnalogOutputs();
                }
            }
        }

        /// <summary>
        /// Gets if the NamesSwitch is allowed
        /// </summary>
        public bool DisplayNamesAllowed
        {
            get
            {
                // Reading this property has side effects. It queries the hardware, and if the
                // device type has changed it recomputes the availability flags, rebuilds all lists
                // and reads them, all before it answers.
                _EDeviceTypeID l_deviceType = GetCurrentDeviceID();

                if (l_deviceType != m_eCurrentDeviceID)
                {
                    m_eCurrentDeviceID = l_deviceType;
                    UpdateIOs(m_eCurrentDeviceID);
                    // DisplayNames still uses the old m_boDisplayNames but checks a fresh device
                    // query. If the new device lies outside the name tables, it yields false, so
                    // PropNamesPerDevice is indexed only for a device type inside the table range.
                    InitIOItems(DisplayNames);

                    UpdateDigitalInputs();
                    UpdateDigitalOutputs();
                    UpdateAnalogInputs();
                    UpdateAnalogOutputs();
                }

                // Example: a device type below FirstDeviceID, or DeviceTypeID_MarkerEnd itself,
                // returns false, and the names switch is refused for it.
                return HasIONames(l_deviceType);
            }
        }

        /// <summary>
        /// The per-device name tables have rows for the device types FirstDeviceID to
        /// DeviceTypeID_MarkerEnd - 1.
        /// </summary>
        private static bool HasIONames(_EDeviceTypeID u_eDeviceType)
        {
            // Both bounds compare enum values, so the accepted range follows the declaration order
            // of _EDeviceTypeID. The upper bound is exclusive.
            return u_eDeviceType >= FirstDeviceID && u_eDeviceType < _EDeviceTypeID.DeviceTypeID_MarkerEnd;
        }

        private _EDeviceTypeID GetCurrentDeviceID()
        {
            // A new _HardwareInfo is made for each call and seeded with HWInfo.DeviceTypeID. Each
            // call therefore reports the type GetHardwareInfo gives now, not the value cached in
            // m_eCurrentDeviceID.
            _HardwareInfo l_HardwareInfo = new _HardwareInfo();
            l_HardwareInfo.eDeviceTypeID = m_ServiceToolVM.HWInfo.DeviceTypeID;
            m_pCAMDeviceCtrl.GetHardwareInfo(ref l_HardwareInfo);

            return l_HardwareInfo.eDeviceTypeID;
        }

        /// <summary>
        /// Gets or sets the SetDOAllowed property does update the values
        /// </summary>
        public bool SetDOAllowed
        {
            get { return m_boSetDOAllowed; }
            set
            {
                // PropertyChanged is raised only on a real change. One write through
                // SetDigitalValue therefore raises it twice: once for false when the write starts,
                // and once for true when it ends.
                if (m_boSetDOAllowed != value)
                {
                    m_boSetDOAllowed = value;
                    OnPropertyChanged("SetDOAllowed");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SetAOAllowed property does update the values
        /// </summary>
        public bool SetAOAllowed
        {
            get
            {
                return m_boSetAOAllowed;
            }
            set
            {
                // Same change-only notification as SetDOAllowed. It is toggled by SetAnalogValue
                // around one analog write.
                if (m_boSetAOAllowed != value)
                {
                    m_boSetAOAllowed = value;
                    OnPropertyChanged("SetAOAllowed");
                }
            }
        }

        #region DigitalInputs

        /// <summary>
        /// Gets or sets the DigitalInputs1 property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs1
        {
            get
            {
                return m_DigitalInputs1;
            }
            set
            {
                // Rule shared by every list setter in this class. A value that Equals the stored
                // list is ignored. The first value is copied into a new DisplayedIOList and
                // announced. Later values are merged into the existing list with Update, so the
                // object bound to the view stays the same and no PropertyChanged is raised for the
                // property here.
                if (!value.Equals(m_DigitalInputs1))
                {
                    if (null == m_DigitalInputs1)
                    {
                        m_DigitalInputs1 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs1");
                    }
                    else
                    {
                        m_DigitalInputs1.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalInputs2 property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs2
        {
            get
            {
                return m_DigitalInputs2;
            }
            set
            {
                // Built in InitIOItems from PLCDI2.Prop. UpdateDigitalInputs fills it only when
                // PLCTypeVariLEX is set without PLCTypeLEN, the same condition as for
                // DigitalInputs1.
                if (!value.Equals(m_DigitalInputs2))
                {
                    if (null == m_DigitalInputs2)
                    {
                        m_DigitalInputs2 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs2");
                    }
                    else
                    {
                        m_DigitalInputs2.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalInputs3 property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs3
        {
            get
            {
                return m_DigitalInputs3;
            }
            set
            {
                // Built from PLCDI3.Prop and never switched to names. It is read on every
                // PLCTypeSiemens update, whatever PLCTypeLEN or PLCTypeVariLEX say.
                if (!value.Equals(m_DigitalInputs3))
                {
                    if (null == m_DigitalInputs3)
                    {
                        m_DigitalInputs3 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs3");
                    }
                    else
                    {
                        m_DigitalInputs3.Update(value);
                    }
                }
            }
        }

        #endregion DigitalInputs

        #region DigitalOutputs
        /// <summary>
        /// Gets or sets the DigitalOutputs1 property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs1
        {
            get
            {
                return m_DigitalOutputs1;
            }
            set
            {
                // Read by UpdateDigitalOutputs when PLCTypeLEN is set. For that PLC type,
                // InitIOItems preselects its first focusable entry into SelectedDO1.
                if (!value.Equals(m_DigitalOutputs1))
                {
                    if (null == m_DigitalOutputs1)
                    {
                        m_DigitalOutputs1 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs1");
                    }
                    else
                    {
                        m_DigitalOutputs1.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs2 property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs2
        {
            get
            {
                return m_DigitalOutputs2;
            }
            set
            {
                // Read when PLCTypeVariLEX is set and PLCTypeLEN is not. For that type,
                // InitIOItems preselects its first focusable entry into SelectedDO2.
                if (!value.Equals(m_DigitalOutputs2))
                {
                    if (null == m_DigitalOutputs2)
                    {
                        m_DigitalOutputs2 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs2");
                    }
                    else
                    {
                        m_DigitalOutputs2.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs3 property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs3
        {
            get
            {
                return m_DigitalOutputs3;
            }
            set
            {
                // Read together with DigitalOutputs2 and DigitalOutputs4 in the PLCTypeVariLEX
                // branch. Only SelectedDO3 can target it, and only when set from outside this
                // class.
                if (!value.Equals(m_DigitalOutputs3))
                {
                    if (null == m_DigitalOutputs3)
                    {
                        m_DigitalOutputs3 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs3");
                    }
                    else
                    {
                        m_DigitalOutputs3.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs4 property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs4
        {
            get
            {
                return m_DigitalOutputs4;
            }
            set
            {
                // Read in the same PLCTypeVariLEX branch as DigitalOutputs2 and 3. It comes last
                // of the three in the combined DigitalOutputs list.
                if (!value.Equals(m_DigitalOutputs4))
                {
                    if (null == m_DigitalOutputs4)
                    {
                        m_DigitalOutputs4 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs4");
                    }
                    else
                    {
                        m_DigitalOutputs4.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs5 property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs5
        {
            get
            {
                return m_DigitalOutputs5;
            }
            set
            {
                // Read on every PLCTypeSiemens update, after whichever of DigitalOutputs1 or 2 to
                // 4 the type selects.
                if (!value.Equals(m_DigitalOutputs5))
                {
                    if (null == m_DigitalOutputs5)
                    {
                        m_DigitalOutputs5 = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs5");
                    }
                    else
                    {
                        m_DigitalOutputs5.Update(value);
                    }
                }
            }
        }

        #endregion DigitalOutputs

        #region DigitalInputs_Beckhoff
        /// <summary>
        /// Gets or sets the DigitalInputs1_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs1_Beckhoff
        {
            get
            {
                return m_DigitalInputs1_Beckhoff;
            }
            set
            {
                // Built from the current device's name row when DisplayNames is on, otherwise from
                // PLCDI1_Beckhoff.Prop. It is read while BeckhoffDI1_Available is true, which
                // every device case of UpdateIOs sets except default.
                if (!value.Equals(m_DigitalInputs1_Beckhoff))
                {
                    if (null == m_DigitalInputs1_Beckhoff)
                    {
                        m_DigitalInputs1_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs1_Beckhoff");
                    }
                    else
                    {
                        m_DigitalInputs1_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalInputs2_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs2_Beckhoff
        {
            get
            {
                return m_DigitalInputs2_Beckhoff;
            }
            set
            {
                // Read only for the DT_ATLAS_NXT, DT_ATLAS_MULTI_COLOR_PLC, DT_ATLAS_RATED_PLC and
                // DT_ATLAS_PLC_CUT_OFF group, the only case that sets BeckhoffDI2_Available to
                // true.
                if (!value.Equals(m_DigitalInputs2_Beckhoff))
                {
                    if (null == m_DigitalInputs2_Beckhoff)
                    {
                        m_DigitalInputs2_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs2_Beckhoff");
                    }
                    else
                    {
                        m_DigitalInputs2_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalInputs3_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs3_Beckhoff
        {
            get
            {
                return m_DigitalInputs3_Beckhoff;
            }
            set
            {
                if (!value.Equals(m_DigitalInputs3_Beckhoff))
                {
                    if (null == m_DigitalInputs3_Beckhoff)
                    {
                        m_DigitalInputs3_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs3_Beckhoff");
                    }
                    else
                    {
                        m_DigitalInputs3_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalInputs4_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalInputs4_Beckhoff
        {
            get
            {
                return m_DigitalInputs4_Beckhoff;
            }
            set
            {
                // BeckhoffDI4_Available is true for the DT_ATLAS_NXT group, for
                // DT_ATLAS_NXT_PRINTFORM2 and for DT_DSR_SPEED_PLC/DT_ATLAS_FIBER. It is false for
                // DT_ATLAS_NXT_PRINTFORM1 and for unknown types.
                if (!value.Equals(m_DigitalInputs4_Beckhoff))
                {
                    if (null == m_DigitalInputs4_Beckhoff)
                    {
                        m_DigitalInputs4_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalInputs4_Beckhoff");
                    }
                    else
                    {
                        m_DigitalInputs4_Beckhoff.Update(value);
                    }
                }
            }
        }
        #endregion DigitalInputs_Beckhoff

        #region DigitalOutputs_Beckhoff

        /// <summary>
        /// Gets or sets the DigitalOutputs1_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs1_Beckhoff
        {
            get
            {
                return m_DigitalOutputs1_Beckhoff;
            }
            set
            {
                // BeckhoffDO1_Available is true for the DT_ATLAS_NXT group, for
                // DT_ATLAS_NXT_PRINTFORM1 and for DT_DSR_SPEED_PLC/DT_ATLAS_FIBER. Under
                // PLCTypeBeckhoff, when neither PLCTypeLEN nor PLCTypeVariLEX is set, InitIOItems
                // preselects its first focusable entry into SelectedDO1.
                if (!value.Equals(m_DigitalOutputs1_Beckhoff))
                {
                    if (null == m_DigitalOutputs1_Beckhoff)
                    {
                        m_DigitalOutputs1_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs1_Beckhoff");
                    }
                    else
                    {
                        m_DigitalOutputs1_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs2_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs2_Beckhoff
        {
            get
            {
                return m_DigitalOutputs2_Beckhoff;
            }
            set
            {
                // Enabled only for the DT_ATLAS_NXT group of device types.
                if (!value.Equals(m_DigitalOutputs2_Beckhoff))
                {
                    if (null == m_DigitalOutputs2_Beckhoff)
                    {
                        m_DigitalOutputs2_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs2_Beckhoff");
                    }
                    else
                    {
                        m_DigitalOutputs2_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs3_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs3_Beckhoff
        {
            get
            {
                return m_DigitalOutputs3_Beckhoff;
            }
            set
            {
                // Like DigitalOutputs2_Beckhoff, enabled only for the DT_ATLAS_NXT group.
                if (!value.Equals(m_DigitalOutputs3_Beckhoff))
                {
                    if (null == m_DigitalOutputs3_Beckhoff)
                    {
                        m_DigitalOutputs3_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs3_Beckhoff");
                    }
                    else
                    {
                        m_DigitalOutputs3_Beckhoff.Update(value);
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the DigitalOutputs4_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList DigitalOutputs4_Beckhoff
        {
            get
            {
                return m_DigitalOutputs4_Beckhoff;
            }
            set
            {
                // Enabled for the DT_ATLAS_NXT group and for DT_DSR_SPEED_PLC/DT_ATLAS_FIBER.
                if (!value.Equals(m_DigitalOutputs4_Beckhoff))
                {
                    if (null == m_DigitalOutputs4_Beckhoff)
                    {
                        m_DigitalOutputs4_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("DigitalOutputs4_Beckhoff");
                    }
                    else
                    {
                        m_DigitalOutputs4_Beckhoff.Update(value);
                    }
                }
            }
        }
        #endregion DigitalOutputs_Beckhoff

        /// <summary>
        /// The digital outputs of the groups UpdateDigitalOutputs reads for the PLC type, in one list
        /// (the IO page shows them).
        /// </summary>
        public System.Collections.Generic.List<DisplayedIO> DigitalOutputs
        {
            get
            {
                // A new list is built on every read, so a view sees a changed content only after
                // PropertyChanged("DigitalOutputs"), which UpdateIOs(device) raises. The PLC type
                // checks are independent ifs, so several groups can be joined, in the order LEN,
                // VariLEX, Siemens, then the flagged _Beckhoff groups. Example: PLCTypeBeckhoff
                // alone on DT_DSR_SPEED_PLC gives the entries of DigitalOutputs1_Beckhoff followed
                // by those of DigitalOutputs4_Beckhoff.
                System.Collections.Generic.List<DisplayedIO> l_DOs = new System.Collections.Generic.List<DisplayedIO>();
                if (m_ServiceToolVM.PLCTypeLEN)
                    l_DOs.AddRange(DigitalOutputs1.IO);
                if (m_ServiceToolVM.PLCTypeVariLEX)
                {
                    l_DOs.AddRange(DigitalOutputs2.IO);
                    l_DOs.AddRange(DigitalOutputs3.IO);
                    l_DOs.AddRange(DigitalOutputs4.IO);
                }
                if (m_ServiceToolVM.PLCTypeSiemens)
                    l_DOs.AddRange(DigitalOutputs5.IO);
                if (m_ServiceToolVM.PLCTypeBeckhoff)
                {
                    if (BeckhoffDO1_Available)
                        l_DOs.AddRange(DigitalOutputs1_Beckhoff.IO);
                    if (BeckhoffDO2_Available)
                        l_DOs.AddRange(DigitalOutputs2_Beckhoff.IO);
                    if (BeckhoffDO3_Available)
                        l_DOs.AddRange(DigitalOutputs3_Beckhoff.IO);
                    if (BeckhoffDO4_Available)
                        l_DOs.AddRange(DigitalOutputs4_Beckhoff.IO);
                }
                return l_DOs;
            }
        }

        #region Choosed_DigitalOutput

        /// <summary>
        /// Gets or sets the SelectedDO1 property does update the values
        /// </summary>
        public DisplayedIO SelectedDO1
        {
            get
            {
                return m_SelectedDO1;
            }
            set
            {
                // A null clears the selection without PropertyChanged, so SetCall falls through to
                // the next non-null SelectedDO. A new, unequal output is copied on first use and
                // merged through Update afterwards.
                if (null == value)
                {
                    m_SelectedDO1 = null;
                }
                else if (!value.Equals(m_SelectedDO1))
                {
                    if (null == m_SelectedDO1)
                    {
                        m_SelectedDO1 = new DisplayedIO(value, true);
                        OnPropertyChanged("SelectedDO1");
                    }
                    else
                    {
                        m_SelectedDO1.Update(value);
                    }
                    // Preloads the value to write with the output's last read state. A write
                    // without touching the value switch therefore sends that same state back,
                    // together with the current SetForcedDO.
                    SetValueDO = m_SelectedDO1.ValueBool;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDO2 property does update the values
        /// </summary>
        public DisplayedIO SelectedDO2
        {
            get
            {
                return m_SelectedDO2;
            }
            set
            {
                // Same rules as SelectedDO1. SetCall only uses it while SelectedDO1 is null, so
                // clearing SelectedDO1 is needed before a DigitalOutputs2 selection can be
                // written.
                if (null == value)
                {
                    m_SelectedDO2 = null;
                }
                else if (!value.Equals(m_SelectedDO2))
                {
                    if (null == m_SelectedDO2)
                    {
                        m_SelectedDO2 = new DisplayedIO(value, true);
                        OnPropertyChanged("SelectedDO2");
                    }
                    else
                    {
                        m_SelectedDO2.Update(value);
                    }
                    SetValueDO = m_SelectedDO2.ValueBool;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDO3 property does update the values
        /// </summary>
        public DisplayedIO SelectedDO3
        {
            get
            {
                return m_SelectedDO3;
            }
            set
            {
                // Same rules as SelectedDO1. SetCall writes it only while SelectedDO1 and
                // SelectedDO2 are both null.
                if (null == value)
                {
                    m_SelectedDO3 = null;
                }
                else if (!value.Equals(m_SelectedDO3))
                {
                    if (null == m_SelectedDO3)
                    {
                        m_SelectedDO3 = new DisplayedIO(value, true);
                        OnPropertyChanged("SelectedDO3");
                    }
                    else
                    {
                        m_SelectedDO3.Update(value);
                    }
                    SetValueDO = m_SelectedDO3.ValueBool;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDO4 property does update the values
        /// </summary>
        public DisplayedIO SelectedDO4
        {
            get
            {
                return m_SelectedDO4;
            }
            set
            {
                // Same rules as SelectedDO1. SetCall writes it only while SelectedDO1 to
                // SelectedDO3 are null.
                if (null == value)
                {
                    m_SelectedDO4 = null;
                }
                else if (!value.Equals(m_SelectedDO4))
                {
                    if (null == m_SelectedDO4)
                    {
                        m_SelectedDO4 = new DisplayedIO(value, true);
                        OnPropertyChanged("SelectedDO4");
                    }
                    else
                    {
                        m_SelectedDO4.Update(value);
                    }
                    SetValueDO = m_SelectedDO4.ValueBool;
                }
            }
        }

        /// <summary>
        /// Gets or sets the SelectedDO5 property does update the values
        /// </summary>
        public DisplayedIO SelectedDO5
        {
            get
            {
                return m_SelectedDO5;
            }
            set
            {
                // Same rules as SelectedDO1. It is the last in SetCall's order, written only when
                // the other four selections are null.
                if (null == value)
                {
                    m_SelectedDO5 = null;
                }
                else if (!value.Equals(m_SelectedDO5))
                {
                    if (null == m_SelectedDO5)
                    {
                        m_SelectedDO5 = new DisplayedIO(value, true);
                        OnPropertyChanged("SelectedDO5");
                    }
                    else
                    {
                        m_SelectedDO5.Update(value);
                    }
                    SetValueDO = m_SelectedDO5.ValueBool;
                }
            }
        }
        #endregion Choosed_DigitalOutput

        #region AnalogInputs
        /// <summary>
        /// Gets or sets the AnalogInputs property does update the values
        /// </summary>
        public DisplayedIOList AnalogInputs
        {
            get
            {
                return m_AnalogInputs;
            }
            set
            {
                if (!value.Equals(m_AnalogInputs))
                {
                    if (null == m_AnalogInputs)
                    {
                        m_AnalogInputs = new DisplayedIOList(value, true);
                        OnPropertyChanged("AnalogInputs");
                    }
                    else
                    {
                        m_AnalogInputs.Update(value);
                    }
                }
            }
        }

        #endregion AnalogInputs

        #region AnalogInputs_Beckhoff
        /// <summary>
        /// Gets or sets the AnalogInputs_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList AnalogInputs_Beckhoff
        {
            get
            {
                return m_AnalogInputs_Beckhoff;
            }
            set
            {
                if (!value.Equals(m_AnalogInputs_Beckhoff))
                {
                    if (null == m_AnalogInputs_Beckhoff)
                    {
                        m_AnalogInputs_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("AnalogInputs_Beckhoff");
                    }
                    else
                    {
                        m_AnalogInputs_Beckhoff.Update(value);
                    }
                }
            }
        }

        #endregion AnalogInputs_Beckhoff

        #region AnalogOutputs_Beckhoff
        /// <summary>
        /// Gets or sets the AnalogOutputs_Beckhoff property does update the values
        /// </summary>
        public DisplayedIOList AnalogOutputs_Beckhoff
        {
            get
            {
                return m_AnalogOutputs_Beckhoff;
            }
            set
            {
                if (!value.Equals(m_AnalogOutputs_Beckhoff))
                {
                    if (null == m_AnalogOutputs_Beckhoff)
                    {
                        m_AnalogOutputs_Beckhoff = new DisplayedIOList(value, true);
                        OnPropertyChanged("AnalogOutputs_Beckhoff");
                    }
                    else
                    {
                        m_AnalogOutputs_Beckhoff.Update(value);
                    }
                }
            }
        }
        #endregion AnalogOutputs_Beckhoff

        #region Choosed_AnalogOutput
        /// <summary>
        /// Gets or sets the SelectedAO property does update the values
        /// </summary>
        public DisplayedIO SelectedAO
        {
            get
            {
                return m_SelectedAO;
            }
            set
            {
                // Unlike the digital selections, a null is ignored. Once an analog output has been
                // chosen, some output stays selected.
                if (null != value)
                {
                    if (!value.Equals(m_SelectedAO))
                    {
                        if (null == m_SelectedAO)
                        {
                            m_SelectedAO = new DisplayedIO(value, true);
                            OnPropertyChanged("SelectedAO");
                        }
                        else
                        {
                            m_SelectedAO.Update(value);
                        }
                        // Preloads the value to write with the selected output's ValueReal.
                        // SetForcedAO is left as the user last set it.
                        SetValueAO = m_SelectedAO.ValueReal;
                    }
                }
            }
        }
        #endregion Choosed_AnalogOutput

        /// <summary>
        /// Gets or sets the SetValueDO property does update the values
        /// </summary>
        public bool SetValueDO
        {
            get
            {
                return m_boSetValueDO;
            }
            set
            {
                // Notifies only on change. Selecting a digital output with the same state as the
                // previous one raises nothing here.
                if (m_boSetValueDO != value)
                {
                    m_boSetValueDO = value;
                    OnPropertyChanged("SetValueDO");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SetForcedDO property does update the values
        /// </summary>
        public bool SetForcedDO
        {
            get
            {
                return m_boSetForcedDO;
            }
            set
            {
                // Force switch sent with every digital write. Selecting another output does not
                // reset it.
                if (m_boSetForcedDO != value)
                {
                    m_boSetForcedDO = value;
                    OnPropertyChanged("SetForcedDO");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SetValueAO property does update the values
        /// </summary>
        public double SetValueAO
        {
            get
            {
                return m_dbSetValueAO;
            }
            set
            {
                // Compares doubles exactly, so any difference, however small, raises
                // PropertyChanged. Setting NaN again also raises it, because NaN != NaN is true.
                if (m_dbSetValueAO != value)
                {
                    m_dbSetValueAO = value;
                    OnPropertyChanged("SetValueAO");
                }
            }
        }

        /// <summary>
        /// Gets or sets the SetForcedAO property does update the values
        /// </summary>
        public bool SetForcedAO
        {
            get
            {
                return m_boSetForcedAO;
            }
            set
            {
                // Force switch sent with every analog write. It is not changed by selecting
                // another output.
                if (m_boSetForcedAO != value)
                {
                    m_boSetForcedAO = value;
                    OnPropertyChanged("SetForcedAO");
                }
            }
        }

        /// <summary>
        /// Gets or sets the BeckhoffDI1_Available does update the values
        /// </summary>
        public bool BeckhoffDI1_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDI2_Available does update the values
        /// </summary>
        public bool BeckhoffDI2_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDI3_Available does update the values
        /// </summary>
        public bool BeckhoffDI3_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDI4_Available does update the values
        /// </summary>
        public bool BeckhoffDI4_Available { get; private set; }
        //Outputs
        /// <summary>
        /// Gets or sets the BeckhoffDO1_Available does update the values
        /// </summary>
        public bool BeckhoffDO1_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDO2_Available does update the values
        /// </summary>
        public bool BeckhoffDO2_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDO3_Available does update the values
        /// </summary>
        public bool BeckhoffDO3_Available { get; private set; }

        /// <summary>
        /// Gets or sets the BeckhoffDO4_Available does update the values
        /// </summary>
        public bool BeckhoffDO4_Available { get; private set; }

        /// <summary>
        /// GetCommand
        /// </summary>
        public ICommand GetCommand
        {
            get
            {
                // The same RelayCommand instance is returned on every later read. Its string
                // parameter decides which group GetCall reads.
                return m_GetCommand ?? (m_GetCommand = new RelayCommand<String>(GetCall));
            }
        }

        private void GetCall(String u_strGet)
        {
            // Reads one group on demand with the same readers the timer uses. Any string other
            // than "DI", "DO", "AI" or "AO", null included, falls to default and does nothing.
            switch (u_strGet)
            {
                case "DI":
                    UpdateDigitalInputs();
                    break;
                case "DO":
                    UpdateDigitalOutputs();
                    break;
                case "AI":
                    UpdateAnalogInputs();
                    break;
                case "AO":
                    UpdateAnalogOutputs();
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// SetCommand
        /// </summary>
        public ICommand SetCommand
        {
            get
            {
                // Created once, like GetCommand. The parameter string is passed to SetCall.
                return m_SetCommand ?? (m_SetCommand = new RelayCommand<String>(SetCall));
            }
        }

        private void SetCall(String u_strSet)
        {
            // Nothing is set without the tool's service access (the machine's service switch).
            if (!m_ServiceToolVM.ServiceAccess)
                return;
            // Only "DO" and "AO" write anything. A "DO" with all five selections null, or an "AO"
            // with no SelectedAO, returns without a device call.
            switch (u_strSet)
            {
                case "DO":
                    // Priority example: with SelectedDO1 null and both SelectedDO2 and SelectedDO4
                    // set, only SelectedDO2.Prop.ID is written.
                    if (null != SelectedDO1)
                        SetDigitalValue(SelectedDO1.Prop.ID);
                    else if (null != SelectedDO2)
                        SetDigitalValue(SelectedDO2.Prop.ID);
                    else if (null != SelectedDO3)
                        SetDigitalValue(SelectedDO3.Prop.ID);
                    else if (null != SelectedDO4)
                        SetDigitalValue(SelectedDO4.Prop.ID);
                    else if (null != SelectedDO5)
                        SetDigitalValue(SelectedDO5.Prop.ID);
                    break;
                case "AO":
                    if (null != SelectedAO)
                        SetAnalogValue(SelectedAO.Prop.ID);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// This function releases the interfaces created by CAMDeviceControl.
        /// </summary>
        public void ReleaseAllInterfaces()
        {
            // After this, each of the four readers returns at its null check, so timer ticks and
            // GetCommand read nothing.
            m_pCAMDeviceCtrl = null;
        }

        /// <summary>
        ///  //This function updates all data
        /// </summary>
        /// <param name="u_deviceStatusBits"></param>
        public override void Update(ref byte[] u_deviceStatusBits)
        {
            // Runs the four readers only while the base class's update timer flag is set. Order:
            // digital inputs, digital outputs, analog inputs, analog outputs.
            if (m_boUpdateTimerActivated)
            {
                UpdateDigitalInputs();
                UpdateDigitalOutputs();
                UpdateAnalogInputs();
                UpdateAnalogOutputs();
            }
        }

        /// <summary>
        ///  //This function updates all data 
        /// </summary>
        public void UpdateIOs()
        {
            // Same four readers in the same order as Update, but without the timer check.
            UpdateDigitalInputs();
            UpdateDigitalOutputs();
            UpdateAnalogInputs();
            UpdateAnalogOutputs();
        }

        /// <summary>
        /// This function Inits all possible IOs for all available machines  
        /// </summary>
        /// <param name="u_boDisplayNames">if the IO names should be displayed or the IO#s</param>
        private void InitIOItems(bool u_boDisplayNames)
        {
            //Inputs
            DigitalInputs1 = new DisplayedIOList(PLCDI1.Prop, true);
            // Each assignment goes through the property setter. On the first build a new list is
            // stored; on later builds the new content is merged into the existing list with
            // Update.
            DigitalInputs2 = new DisplayedIOList(PLCDI2.Prop, true);
            DigitalInputs3 = new DisplayedIOList(PLCDI3.Prop, true);

            //Inputs_Beckhoff
            DigitalInputs1_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDI1_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDI1_Beckhoff.Prop, true);
            // With names on, the row is m_eCurrentDeviceID - FirstDeviceID; for the device type
            // one above FirstDeviceID this is row 1. Every caller passes DisplayNames, which is
            // true only when a fresh device query lies in the table range.
            DigitalInputs2_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDI2_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDI2_Beckhoff.Prop, true);
            DigitalInputs4_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDI4_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDI4_Beckhoff.Prop, true);

            //Outputs
            DigitalOutputs1 = new DisplayedIOList(PLCDO1.Prop, true);
            // The non-_Beckhoff output lists are always built from Prop. The names switch does not
            // affect them.
            DigitalOutputs2 = new DisplayedIOList(PLCDO2.Prop, true);
            DigitalOutputs3 = new DisplayedIOList(PLCDO3.Prop, true);
            DigitalOutputs4 = new DisplayedIOList(PLCDO4.Prop, true);
            DigitalOutputs5 = new DisplayedIOList(PLCDO5.Prop, true);

            //Outputs_Beckhoff
            DigitalOutputs1_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDO1_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDO1_Beckhoff.Prop, true);
            DigitalOutputs2_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDO2_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDO2_Beckhoff.Prop, true);
            DigitalOutputs3_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDO3_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDO3_Beckhoff.Prop, true);
            DigitalOutputs4_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCDO4_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCDO4_Beckhoff.Prop, true);

            //set focus
            if (m_ServiceToolVM.PLCTypeLEN)
            {
                // Preselection: the first focusable entry of the list for the PLC type becomes the
                // selected output, which also preloads SetValueDO. Because of the if/else chain,
                // PLCTypeLEN wins over PLCTypeVariLEX and both win over PLCTypeBeckhoff. A list
                // without a focusable entry leaves the selection as it was.
                foreach (DisplayedIO l_pDOIO in DigitalOutputs1.IO)
                {
                    if (l_pDOIO.IsFocusable)
                    {
                        SelectedDO1 = l_pDOIO;
                        break;
                    }
                }
            }
            else if (m_ServiceToolVM.PLCTypeVariLEX)
            {
                foreach (DisplayedIO l_pDOIO in DigitalOutputs2.IO)
                {
                    if (l_pDOIO.IsFocusable)
                    {
                        SelectedDO2 = l_pDOIO;
                        break;
                    }
                }
            }
            else if (m_ServiceToolVM.PLCTypeBeckhoff)
            {
                foreach (DisplayedIO l_pDOIO in DigitalOutputs1_Beckhoff.IO)
                {
                    if (l_pDOIO.IsFocusable)
                    {
                        SelectedDO1 = l_pDOIO;
                        break;
                    }
                }
            }

            //Analog input
            AnalogInputs = new DisplayedIOList(PLCAI.Prop, true);
            // Analog inputs follow the digital rule. The list for PLCTypeSiemens is always plain,
            // and the _Beckhoff list is named when names are requested.
            AnalogInputs_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCAI_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCAI_Beckhoff.Prop, true);

            //Analog output
            // The list is built whatever the hot-connect status, like the other lists, because the
            // status can turn valid later and UpdateAnalogOutputs then reads it. Only the
            // preselection waits for a valid status.
            AnalogOutputs_Beckhoff = new DisplayedIOList(u_boDisplayNames ? PLCAO_Beckhoff.PropNamesPerDevice[m_eCurrentDeviceID - FirstDeviceID] : PLCAO_Beckhoff.Prop, true);
            if (!m_ServiceToolVM.PLCInfo.PrintformMeasurementModuleHotConnectStatusInvalid)
            {
                //set focus
                foreach (DisplayedIO l_pAOIO in AnalogOutputs_Beckhoff.IO)
                {
                    if (l_pAOIO.IsFocusable)
                    {
                        // The first focusable analog output becomes SelectedAO, which preloads
                        // SetValueAO. Without a focusable entry, the previous SelectedAO stays.
                        SelectedAO = l_pAOIO;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// This function updates all possible IOs for the given device. 
        /// </summary>
        /// <param name="u_eDeviceType">used to update the IO</param>
        private void UpdateIOs(_EDeviceTypeID u_eDeviceType)
        {
            // Every case sets all eight flags, so nothing carries over from the previous device
            // type, and unknown types fall to default with every group off. Example:
            // DT_ATLAS_NXT_PRINTFORM2 enables DI1 and DI4 but no output group, so it adds no
            // _Beckhoff group to DigitalOutputs.
            switch (u_eDeviceType)
            {
                case _EDeviceTypeID.DT_ATLAS_NXT:
                case _EDeviceTypeID.DT_ATLAS_MULTI_COLOR_PLC:
                case _EDeviceTypeID.DT_ATLAS_RATED_PLC:
                case _EDeviceTypeID.DT_ATLAS_PLC_CUT_OFF:
                    BeckhoffDI1_Available = true;
                    BeckhoffDI2_Available = true;
                    BeckhoffDI3_Available = false;
                    BeckhoffDI4_Available = true;

                    BeckhoffDO1_Available = true;
                    BeckhoffDO2_Available = true;
                    BeckhoffDO3_Available = true;
                    BeckhoffDO4_Available = true;
                    break;
                case _EDeviceTypeID.DT_ATLAS_NXT_PRINTFORM1:
                    BeckhoffDI1_Available = true;
                    BeckhoffDI2_Available = false;
                    BeckhoffDI3_Available = false;
                    BeckhoffDI4_Available = false;

                    BeckhoffDO1_Available = true;
                    BeckhoffDO2_Available = false;
                    BeckhoffDO3_Available = false;
                    BeckhoffDO4_Available = false;
                    break;
                case _EDeviceTypeID.DT_ATLAS_NXT_PRINTFORM2:
                    BeckhoffDI1_Available = true;
                    BeckhoffDI2_Available = false;
                    BeckhoffDI3_Available = false;
                    BeckhoffDI4_Available = true;

                    BeckhoffDO1_Available = false;
                    BeckhoffDO2_Available = false;
                    BeckhoffDO3_Available = false;
                    BeckhoffDO4_Available = false;
                    break;
                case _EDeviceTypeID.DT_DSR_SPEED_PLC:
                case _EDeviceTypeID.DT_ATLAS_FIBER:
                    BeckhoffDI1_Available = true;
                    BeckhoffDI2_Available = false;
                    BeckhoffDI3_Available = false;
                    BeckhoffDI4_Available = true;

                    BeckhoffDO1_Available = true;
                    BeckhoffDO2_Available = false;
                    BeckhoffDO3_Available = false;
                    BeckhoffDO4_Available = true;
                    break;
                default:
                    BeckhoffDI1_Available = false;
                    BeckhoffDI2_Available = false;
                    BeckhoffDI3_Available = false;
                    BeckhoffDI4_Available = false;

                    BeckhoffDO1_Available = false;
                    BeckhoffDO2_Available = false;
                    BeckhoffDO3_Available = false;
                    BeckhoffDO4_Available = false;
                    break;
            }

            // The auto-properties have private setters without notification, so the flags are
            // announced here in one batch. DigitalOutputs is announced too, because its content
            // depends on them.
            OnPropertyChanged("BeckhoffDI1_Available");
            OnPropertyChanged("BeckhoffDI2_Available");
            OnPropertyChanged("BeckhoffDI3_Available");
            OnPropertyChanged("BeckhoffDI4_Available");

            OnPropertyChanged("BeckhoffDO1_Available");
            OnPropertyChanged("BeckhoffDO2_Available");
            OnPropertyChanged("BeckhoffDO3_Available");
            OnPropertyChanged("BeckhoffDO4_Available");
            OnPropertyChanged("DigitalOutputs");
        }

        /// <summary>
        /// This function updates all digital input IOs 
        /// </summary>
        private void UpdateDigitalInputs()
        {
            // Returns at once when the control was released. It also returns without reading when
            // PLCTypeAny is set, leaving Successful unchanged.
            if (null == m_pCAMDeviceCtrl)
                return;

            if (m_ServiceToolVM.PLCTypeAny)
                return;

            // Successful is cleared before the reads and set again only at the end, so an
            // exception from a device call leaves it false.
            Successful = false;

            bool l_boIOValue = false;

            if (m_ServiceToolVM.PLCTypeSiemens)
            {
                _EPLCDigitalInput l_PLCDigitalInput;

                // Example: with PLCTypeLEN and PLCTypeVariLEX both set, DigitalInputs1 and 2 are
                // skipped and only DigitalInputs3 is read.
                if (!m_ServiceToolVM.PLCTypeLEN && m_ServiceToolVM.PLCTypeVariLEX)
                {
                    for (int i = 0; i < DigitalInputs1.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs1.IO[i].Prop.ID;
                        l_boIOValue = false;

                        // Each entry's Prop.ID is cast to _EPLCDigitalInput and read on its own.
                        // Convert.ToBoolean maps the sbyte result to true for any non-zero value,
                        // for example 1 or -1, and to false for 0.
                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs1.IO[i].ValueBool = l_boIOValue;
                    }

                    for (int i = 0; i < DigitalInputs2.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs2.IO[i].Prop.ID;
                        l_boIOValue = false;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs2.IO[i].ValueBool = l_boIOValue;
                    }
                }
                for (int i = 0; i < DigitalInputs3.IO.Count; i++)
                {
                    l_boIOValue = false;
                    l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs3.IO[i].Prop.ID;
                    sbyte l_sb8Value = 0;

                    m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                    l_boIOValue = Convert.ToBoolean(l_sb8Value);

                    DigitalInputs3.IO[i].ValueBool = l_boIOValue;
                }
            }
            else if (m_ServiceToolVM.PLCTypeBeckhoff)
            {
                _EPLCDigitalInput l_PLCDigitalInput;

                // Each _Beckhoff group is read only while its flag is set. Lists of groups the
                // device lacks keep whatever values they held.
                if (BeckhoffDI1_Available)
                {
                    for (int i = 0; i < DigitalInputs1_Beckhoff.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs1_Beckhoff.IO[i].Prop.ID;
                        l_boIOValue = false;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs1_Beckhoff.IO[i].ValueBool = l_boIOValue;
                    }
                }

                if (BeckhoffDI2_Available)
                {
                    for (int i = 0; i < DigitalInputs2_Beckhoff.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs2_Beckhoff.IO[i].Prop.ID;
                        l_boIOValue = false;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs2_Beckhoff.IO[i].ValueBool = l_boIOValue;
                    }
                }

                if (BeckhoffDI3_Available)
                {
                    for (int i = 0; i < DigitalInputs3_Beckhoff.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs3_Beckhoff.IO[i].Prop.ID;
                        l_boIOValue = false;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs3_Beckhoff.IO[i].ValueBool = l_boIOValue;
                    }
                }

                if (BeckhoffDI4_Available)
                {
                    for (int i = 0; i < DigitalInputs4_Beckhoff.IO.Count; i++)
                    {
                        sbyte l_sb8Value = 0;
                        l_PLCDigitalInput = (_EPLCDigitalInput)DigitalInputs4_Beckhoff.IO[i].Prop.ID;
                        l_boIOValue = false;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDI(l_PLCDigitalInput, ref l_sb8Value);
                        l_boIOValue = Convert.ToBoolean(l_sb8Value);

                        DigitalInputs4_Beckhoff.IO[i].ValueBool = l_boIOValue;
                    }
                }
            }

            Successful = true;
        }

        /// <summary>
        /// This function updates all digital output IOs 
        /// </summary>
        private void UpdateDigitalOutputs()
        {
            if (null == m_pCAMDeviceCtrl)
                return;

            if (m_ServiceToolVM.PLCTypeAny)
                return;

            Successful = false;

            // PLCTypeSiemens branch: PLCTypeLEN reads DigitalOutputs1, otherwise PLCTypeVariLEX
            // reads 2 to 4. DigitalOutputs5 is read in either case.
            if (m_ServiceToolVM.PLCTypeSiemens)
            {
                _EPLCDigitalOutput l_PLCDigitalOutput;

                if (m_ServiceToolVM.PLCTypeLEN)
                {
                    for (int i = 0; i < DigitalOutputs1.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs1.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        // One call returns both the output state and its force flag. Both are
                        // stored on the entry, and each non-zero sbyte becomes true.
                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs1.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs1.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }
                else if (m_ServiceToolVM.PLCTypeVariLEX)
                {
                    for (int i = 0; i < DigitalOutputs2.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs2.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs2.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs2.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }

                    for (int i = 0; i < DigitalOutputs3.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs3.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs3.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs3.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }

                    for (int i = 0; i < DigitalOutputs4.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs4.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs4.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs4.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }

                for (int i = 0; i < DigitalOutputs5.IO.Count; i++)
                {
                    l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs5.IO[i].Prop.ID;
                    sbyte l_sb8ValueDO = 0;
                    sbyte l_sb8ValueForced = 0;

                    m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                    DigitalOutputs5.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                    DigitalOutputs5.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                }
            }
            else if (m_ServiceToolVM.PLCTypeBeckhoff)
            {
                _EPLCDigitalOutput l_PLCDigitalOutput;

                // The _Beckhoff output groups use the same flag gating as the inputs, with the
                // BeckhoffDO*_Available flags.
                if (BeckhoffDO1_Available)
                {
                    for (int i = 0; i < DigitalOutputs1_Beckhoff.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs1_Beckhoff.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs1_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs1_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }

                if (BeckhoffDO2_Available)
                {
                    for (int i = 0; i < DigitalOutputs2_Beckhoff.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs2_Beckhoff.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs2_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs2_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }

                if (BeckhoffDO3_Available)
                {
                    for (int i = 0; i < DigitalOutputs3_Beckhoff.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs3_Beckhoff.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs3_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs3_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }

                if (BeckhoffDO4_Available)
                {
                    for (int i = 0; i < DigitalOutputs4_Beckhoff.IO.Count; i++)
                    {
                        l_PLCDigitalOutput = (_EPLCDigitalOutput)DigitalOutputs4_Beckhoff.IO[i].Prop.ID;
                        sbyte l_sb8ValueDO = 0;
                        sbyte l_sb8ValueForced = 0;

                        m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);

                        DigitalOutputs4_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs4_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    }
                }
            }

            Successful = true;
        }

        /// <summary>
        /// This function updates all aqnalog input IOs 
        /// </summary>
        private void UpdateAnalogInputs()
        {
            if (null == m_pCAMDeviceCtrl)
                return;

            if (m_ServiceToolVM.PLCTypeAny)
                return;

            Successful = false;

            // Siemens entries get ValueReal set directly. The _Beckhoff branch below instead goes
            // through a copy and Update.
            if (m_ServiceToolVM.PLCTypeSiemens)
            {
                _EPLCAnalogInput l_PLCAnalogInput;
                double l_dbValue;

                for (int i = 0; i < AnalogInputs.IO.Count; i++)
                {
                    // l_dbValue is reset to 0 before each read. If a read leaves the ref argument
                    // untouched, the entry shows 0, not the previous entry's value.
                    l_dbValue = 0;
                    l_PLCAnalogInput = (_EPLCAnalogInput)AnalogInputs.IO[i].Prop.ID;

                    m_pCAMDeviceCtrl.GetSafetyPLCStdAI(l_PLCAnalogInput, ref l_dbValue);

                    AnalogInputs.IO[i].ValueReal = l_dbValue;
                }
            }
            else if (m_ServiceToolVM.PLCTypeBeckhoff)
            {
                _EPLCAnalogInput l_PLCAnalogInput;
                double l_dbValue;

                for (int i = 0; i < AnalogInputs_Beckhoff.IO.Count; i++)
                {
                    l_dbValue = 0;
                    l_PLCAnalogInput = (_EPLCAnalogInput)AnalogInputs_Beckhoff.IO[i].Prop.ID;

                    m_pCAMDeviceCtrl.GetSafetyPLCStdAI(l_PLCAnalogInput, ref l_dbValue);
                    // The entry is refreshed through a copy. A new DisplayedIO made from it
                    // carries the read value and DisplayProperty, and Update merges both into the
                    // entry in one step.
                    DisplayedIO l_Prop = new DisplayedIO(AnalogInputs_Beckhoff.IO[i], AnalogInputs_Beckhoff.IO[i].HasUCHWithPLC);
                    l_Prop.ValueReal = l_dbValue;

                    //the TailstockForceSensor is used as generic analog input therefore in this display
                    l_Prop.DisplayProperty = ((i == 4) && !m_ServiceToolVM.DeviceConfig.HasTailstockForceSensor) ? false : true;
                    // Example: with six entries, only the fifth (index 4) can be hidden; with four
                    // or fewer entries, the rule never applies.
                    AnalogInputs_Beckhoff.IO[i].Update(l_Prop);
                }
            }

            Successful = true;
        }

        /// <summary>
        /// This function updates all aqnalog uotput IOs 
        /// </summary>
        private void UpdateAnalogOutputs()
        {
            if (null == m_pCAMDeviceCtrl)
                return;

            if (!m_ServiceToolVM.PLCTypeBeckhoff)
                return;

            // While the hot-connect status is invalid, nothing is read, the entries keep their
            // values and PLCAnalogOutValuesForced keeps its previous value.
            if (m_ServiceToolVM.PLCInfo.PrintformMeasurementModuleHotConnectStatusInvalid)
                return;

            Successful = false;

            _EPLCAnalogOutput l_PLCAnalogOutput;
            double l_dbValue;
            sbyte l_sb8IOForced;

            // OR of every output's force flag. It starts false, so an empty list reports false.
            bool l_boPLCAnalogOutValuesForced = false;

            for (int i = 0; i < AnalogOutputs_Beckhoff.IO.Count; i++)
            {
                l_dbValue = 0;
                l_sb8IOForced = 0;

                l_PLCAnalogOutput = (_EPLCAnalogOutput)AnalogOutputs_Beckhoff.IO[i].Prop.ID;

                m_pCAMDeviceCtrl.GetSafetyPLCStdAO(l_PLCAnalogOutput, ref l_dbValue, ref l_sb8IOForced);

                DisplayedIO l_Prop = new DisplayedIO(AnalogOutputs_Beckhoff.IO[i], AnalogOutputs_Beckhoff.IO[i].HasUCHWithPLC);
                l_Prop.ValueReal = l_dbValue;
                l_Prop.ValueForced = Convert.ToBoolean(l_sb8IOForced);
                // DisplayProperty follows the force flag, so an analog output is marked for
                // display only while the PLC reports it forced.
                l_Prop.DisplayProperty = Convert.ToBoolean(l_sb8IOForced);

                AnalogOutputs_Beckhoff.IO[i].Update(l_Prop);

                // Example: force flags 0, 0, 1 give true; 0, 0, 0 give false.
                l_boPLCAnalogOutValuesForced |= Convert.ToBoolean(l_sb8IOForced);
            }

            //report change immediatly to main window / complete system for usage in other pages besides the PLCIO page, since this information is only used there currently
            m_ServiceToolVM.PLCInfo.PLCAnalogOutValuesForced = l_boPLCAnalogOutValuesForced;

            Successful = true;
        }

        /// <summary>
        /// This function sets a digital output 
        /// </summary>
        private void SetDigitalValue(int u_inDOID)
        {
            // Sequence: mark the write as busy, send the value and force flag, wait, read back,
            // copy the result into matching entries, then clear busy. An exception in between
            // leaves Successful and SetDOAllowed false.
            Successful = false;
            SetDOAllowed = false;
            if (m_ServiceToolVM.PLCTypeBeckhoff)
            {
                _EPLCDigitalOutput l_PLCDigitalOutput = (_EPLCDigitalOutput)u_inDOID;
                // Convert.ToSByte turns each of the two switches into 1 or 0 for the device call.
                m_pCAMDeviceCtrl.SetSafetyPLCStdDO(l_PLCDigitalOutput, Convert.ToSByte(SetValueDO), Convert.ToSByte(SetForcedDO));
                System.Threading.Thread.Sleep(50); //wait for setting the IO
                // The requested values are the fallback. In emulation there is no read-back, so
                // the entries show exactly what was sent.
                sbyte l_sb8ValueDO = Convert.ToSByte(SetValueDO);
                sbyte l_sb8ValueForced = Convert.ToSByte(SetForcedDO);
                if (!IsEmulation)
                {
                    m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);
                }
                // The ID is looked up in every _Beckhoff output list, flagged or not. In each list
                // only the first matching entry is updated, but a match in one list does not stop
                // the search in the next.
                for (int i = 0; i < DigitalOutputs1_Beckhoff.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs1_Beckhoff.IO[i].Prop.ID)
                    {
                        DigitalOutputs1_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs1_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs2_Beckhoff.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs2_Beckhoff.IO[i].Prop.ID)
                    {
                        DigitalOutputs2_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs2_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs3_Beckhoff.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs3_Beckhoff.IO[i].Prop.ID)
                    {
                        DigitalOutputs3_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs3_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs4_Beckhoff.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs4_Beckhoff.IO[i].Prop.ID)
                    {
                        DigitalOutputs4_Beckhoff.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs4_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
            }
            else
            {
                // Other PLC types use the same write, wait and read-back steps. The ID is looked
                // up in DigitalOutputs1 to 5 instead of the _Beckhoff lists.
                _EPLCDigitalOutput l_PLCDigitalOutput = (_EPLCDigitalOutput)u_inDOID;
                m_pCAMDeviceCtrl.SetSafetyPLCStdDO(l_PLCDigitalOutput, Convert.ToSByte(SetValueDO), Convert.ToSByte(SetForcedDO));
                System.Threading.Thread.Sleep(50); //wait for setting the IO
                sbyte l_sb8ValueDO = Convert.ToSByte(SetValueDO);
                sbyte l_sb8ValueForced = Convert.ToSByte(SetForcedDO);
                if (!IsEmulation)
                {
                    m_pCAMDeviceCtrl.GetSafetyPLCStdDO(l_PLCDigitalOutput, ref l_sb8ValueDO, ref l_sb8ValueForced);
                }
                for (int i = 0; i < DigitalOutputs1.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs1.IO[i].Prop.ID)
                    {
                        DigitalOutputs1.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs1.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs2.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs2.IO[i].Prop.ID)
                    {
                        DigitalOutputs2.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs2.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs3.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs3.IO[i].Prop.ID)
                    {
                        DigitalOutputs3.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs3.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs4.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs4.IO[i].Prop.ID)
                    {
                        DigitalOutputs4.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs4.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
                for (int i = 0; i < DigitalOutputs5.IO.Count; i++)
                {
                    if (u_inDOID == DigitalOutputs5.IO[i].Prop.ID)
                    {
                        DigitalOutputs5.IO[i].ValueBool = Convert.ToBoolean(l_sb8ValueDO);
                        DigitalOutputs5.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                        break;
                    }
                }
            }
            // Re-enables digital writes. It raises SetDOAllowed's PropertyChanged a second time
            // for this write.
            Successful = true;
            SetDOAllowed = true;
        }

        /// <summary>
        /// This function sets an analog output 
        /// </summary>
        private void SetAnalogValue(int u_inAOID)
        {
            // Same sequence as SetDigitalValue for one analog output, guarded by SetAOAllowed.
            // Only AnalogOutputs_Beckhoff is searched for the ID, whatever the PLC type.
            Successful = false;
            SetAOAllowed = false;
            _EPLCAnalogOutput l_PLCAnalogOutput = (_EPLCAnalogOutput)u_inAOID;
            // The double in SetValueAO is sent as it is, and the force switch becomes 1 or 0.
            m_pCAMDeviceCtrl.SetSafetyPLCStdAO(l_PLCAnalogOutput, SetValueAO, Convert.ToSByte(SetForcedAO));
            System.Threading.Thread.Sleep(50); //wait for setting the IO
            double l_dbValueAO = SetValueAO;
            sbyte l_sb8ValueForced = Convert.ToSByte(SetForcedAO);
            if (!IsEmulation)
            {
                // Read-back overwrites both locals, so the entry shows what the device reports
                // rather than what was requested.
                m_pCAMDeviceCtrl.GetSafetyPLCStdAO(l_PLCAnalogOutput, ref l_dbValueAO, ref l_sb8ValueForced);
            }
            for (int i = 0; i < AnalogOutputs_Beckhoff.IO.Count; i++)
            {
                if (u_inAOID == AnalogOutputs_Beckhoff.IO[i].Prop.ID)
                {
                    AnalogOutputs_Beckhoff.IO[i].ValueReal = l_dbValueAO;
                    AnalogOutputs_Beckhoff.IO[i].ValueForced = Convert.ToBoolean(l_sb8ValueForced);
                    break;
                }
            }
            Successful = true;
            // Re-enables analog writes. An exception before this line leaves SetAOAllowed false.
            SetAOAllowed = true;
        }
        #endregion //Methods
    }
}
