/*
 * Keeps the live state of a set of input/output channels for display and editing. An immutable
 * IOProperty describes each channel, a DisplayedIO holds that channel's current value and flags,
 * and a DisplayedIOList holds the DisplayedIO items in order. A DisplayedIO stores its value as
 * one boxed object, which its setter converts to the channel's type. Typed wrapper properties read
 * that value back and raise PropertyChanged for bound views. New snapshots are built as separate
 * objects and merged into the shown ones with Update, which copies only what differs and raises
 * change events for it.
 */
using System;
using System.ComponentModel;
using System.Globalization;

namespace LORVEVIK.CAMServiceToolWPF
{
    #region Properties
    /// <summary>
    /// Property of IO used to implement DisplayedIO
    /// </summary>
    public class IOProperty
    {
        /// <summary>
        /// Name of the IO
        /// </summary>
        public readonly string Name;

        /// <summary>
        /// MKS with PLC Description, it will overwirte the Name if MKS with PLC exists.
        /// </summary>
        public readonly string UCHWithPLCDescription;
        
        /// <summary>
        /// Additional Name, it will be displayed if not empty.
        /// </summary>
        public readonly string AdditionalName;

        /// <summary>
        /// I/O ID
        /// </summary>
        public readonly int ID;

        /// <summary>
        /// Value type of the IO
        /// </summary>
        public readonly EValueType IOType;

        /// <summary>
        /// Composite format string that DisplayedIO.ValueString applies with en-US culture to Real
        /// and Double channels, for example "{0:F1}". When it is null or empty, the number's plain
        /// ToString is used.
        /// </summary>
        public readonly string DisplayFormat;
        /// <summary>
        /// Display unit
        /// </summary>
        public readonly string DisplayUnit;

        /// <summary>
        /// Indicate whether the IO value could be edited in tool or not.
        /// </summary>
        public readonly bool Focusable;

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other"></param>
        public IOProperty(IOProperty other)
        {
            // Copies each of the eight fields. Because all of them are readonly, the copy and its
            // source cannot drift apart afterwards.
            this.Name = other.Name;
            this.UCHWithPLCDescription = other.UCHWithPLCDescription;
            this.AdditionalName = other.AdditionalName;
            this.ID = other.ID;
            this.IOType = other.IOType;
            this.DisplayFormat = other.DisplayFormat;
            this.DisplayUnit = other.DisplayUnit;
            this.Focusable = other.Focusable;
        }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="u_inID"></param>
        /// <param name="u_strName"></param>
        /// <param name="u_strUCHWithPLCDescription"></param>
        /// <param name="u_strAdditionalString"></param>
        /// <param name="u_eIOType"></param>
        /// <param name="u_strFormat"></param>
        /// <param name="u_strUnit"></param>
        /// <param name="u_boFocusable"></param>
        public IOProperty(int u_inID, string u_strName, string u_strUCHWithPLCDescription = null, string u_strAdditionalString = null, bool u_boFocusable = true, EValueType u_eIOType = EValueType.Type_Bool,string u_strFormat = null,string u_strUnit = null)
        {
            // Only the ID and name are required. The defaults describe an editable Bool channel
            // with no description, additional name, format or unit.
            this.Name = u_strName;
            this.UCHWithPLCDescription = u_strUCHWithPLCDescription;
            this.AdditionalName = u_strAdditionalString;
            this.ID = u_inID;
            this.IOType = u_eIOType;
            this.DisplayFormat = u_strFormat;
            this.DisplayUnit = u_strUnit;
            this.Focusable = u_boFocusable;
        }
    }
    #endregion

    /// <summary>
    /// Display I/O
    /// </summary>
    public class DisplayedIO: INotifyPropertyChanged
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="u_IO">IOProperty</param>
        public DisplayedIO(IOProperty u_IO,bool u_boHasUCHWithPLC)
        {
            // Prop must be assigned before Value, because the Value setter reads Prop.IOType to
            // choose the conversion.
            this.Prop = u_IO;
            this.HasUCHWithPLC = u_boHasUCHWithPLC;
            // This assignment raises no event, because the backing field already holds false.
            this.ValueForced = false;
            switch (u_IO.IOType)
            {
                case EValueType.Type_Bool:
                    this.Value = false;
                    break;
                case EValueType.Type_Integer:
                    this.Value = 0;
                    break;
                case EValueType.Type_Integer64:
                    this.Value = (long)0;
                    break;
                case EValueType.Type_Real:
                    this.Value = (float)0;
                    break;
                case EValueType.Type_Double:
                    this.Value = (double)0;
                    break;
                default:
                    this.Value = string.Empty;
                    break;
            }
            this.DisplayProperty = true;
            this.IsEnabled = true;
        }

        /// <summary>
        /// Copy constructor, regard as update operator.
        /// </summary>
        /// <param name="other"></param>
        public DisplayedIO(DisplayedIO other,bool u_boHasUCHWithPLC)
        {
            // With a null source every member keeps its default, including a null Prop, so members
            // that read Prop need a non-null source.
            if (other != null)
            {
                // The IOProperty reference is shared, not copied, so a later Update compares it by
                // reference.
                this.Prop = other.Prop;
                // The flag comes from the caller, not from the source item.
                this.HasUCHWithPLC = u_boHasUCHWithPLC;
                // For StaticString the value is not copied and stays null until an Update supplies
                // one. ValueString returns Name for that type, so the missing value is never
                // shown.
                if (this.Prop.IOType != EValueType.Type_StaticString)
                    this.Value = other.Value;
                this.DisplayProperty = other.DisplayProperty;
                this.IsEnabled = other.IsEnabled;
                this.ValueForced = other.ValueForced;
            }
        }

        /// <summary>
        /// The private setter means that after construction only Update can swap in another channel
        /// description.
        /// </summary>
        public IOProperty Prop { get; private set; }
        /// <summary>
        /// When true and the description is not empty, Name puts the description first and the
        /// plain name in brackets.
        /// </summary>
        public bool HasUCHWithPLC {get;set;}

        private bool m_boValueForced;
        public bool DisplayProperty { get; set; }
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Raises PropertyChanged only when the value really changes, so assigning the same value
        /// again is silent.
        /// </summary>
        public bool ValueForced
        {
            get
            {
                return m_boValueForced;
            }
            set
            {
                if (m_boValueForced != value)
                {
                    m_boValueForced = value;
                    OnPropertyChanged("ValueForced");
                }
            }
        }

        /// <summary>
        /// After any assignment through Value this holds a bool, int, long, double or string
        /// matching Prop.IOType.
        /// </summary>
        private object m_Value;
        /// <summary>
        /// The value of channel that could be used in many value type
        /// </summary>
        public object Value
        {
            get
            {
                return m_Value;
            }
            set
            {
                // The inequality compares object references, so two separately boxed equal numbers
                // count as different and the conversion runs again. This setter raises no
                // PropertyChanged; the typed setters and Update do that.
                if (m_Value != value)
                {
                    // Convert turns null into the type's zero, such as false, 0 or an empty
                    // string, so once the value is set it does not return to null. A type not
                    // listed here leaves the stored value unchanged.
                    switch (this.Prop.IOType)
                    {
                        case EValueType.Type_Bool:
                            // From a string, only "True" or "False" in any letter case is
                            // accepted; other text throws FormatException.
                            m_Value = System.Convert.ToBoolean(value);
                            break;
                        case EValueType.Type_Integer:
                            // A double is rounded to the nearest integer, with halves going to
                            // even, so 2.5 becomes 2. A value outside the Int32 range throws
                            // OverflowException.
                            m_Value = System.Convert.ToInt32(value);
                            break;
                        case EValueType.Type_Integer64:
                            m_Value = System.Convert.ToInt64(value);
                            break;
                        case EValueType.Type_Real:
                        case EValueType.Type_Double:
                            // Real and Double both store a double rounded to two decimals, so
                            // 3.14159 becomes 3.14 and a float source is widened first.
                            m_Value = System.Math.Round(System.Convert.ToDouble(value),2);
                            break;
                        case EValueType.Type_String:
                        case EValueType.Type_StaticString:
                            // Numbers are turned into text with the current culture.
                            m_Value = System.Convert.ToString(value);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Non-Bool channels report false instead of converting the value. A null value is replaced
        /// by false before it is unboxed.
        /// </summary>
        public bool ValueBool
        {
            get
            {
                if (this.Prop.IOType == EValueType.Type_Bool)
                {
                    if (this.Value==null)
                    {
                        // Writing through Value here means this getter can change state, and it
                        // raises no event.
                        this.Value = false;
                    }
                    return (bool)this.Value;
                }
                return false;
            }
            set
            {
                // The setter converts to the channel's type, not to bool, so writing true to an
                // Integer channel stores 1. All three views of the value are announced because
                // they read the same storage.
                this.Value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueBool");
                OnPropertyChanged("ValueString");
            }
        }



        public int ValueInt
        {
            get
            {
                // Only Integer channels report their value here. An Integer64 channel reads as 0
                // and must be read through ValueInt64.
                if (this.Prop.IOType == EValueType.Type_Integer)
                {
                    if (this.Value == null)
                    {
                        this.Value = 0;
                    }
                    // The unboxing cast needs an int, which the Value setter guarantees for
                    // Integer channels.
                    return (int)this.Value;
                }
                return 0;
            }
            set
            {
                this.Value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueInt");
                OnPropertyChanged("ValueString");
            }
        }

        public long ValueInt64
        {
            get
            {
                if (this.Prop.IOType == EValueType.Type_Integer64)
                {
                    if (this.Value == null)
                    {
                        this.Value = (long)0;
                    }
                    // The cast needs a long; the setter's Convert.ToInt64 guarantees one even for
                    // the int seeds used elsewhere.
                    return (long)this.Value;
                }
                return 0;
            }
            set
            {
                this.Value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueInt64");
                OnPropertyChanged("ValueString");
            }
        }

        public double ValueReal
        {
            get
            {
                // Real and Double share this property because the Value setter stores both as
                // double. The setter also converts the float seed to double 0, so the cast below
                // holds.
                if (this.Prop.IOType == EValueType.Type_Real||this.Prop.IOType == EValueType.Type_Double)
                {
                    if (this.Value == null)
                    {
                        this.Value = (float)0;
                    }
                    return (double)this.Value;
                }
                return 0.0f;
            }
            set
            {
                this.Value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueReal");
                OnPropertyChanged("ValueString");
            }
        }

        public string ValueString
        {
            get
            {
                // Formats by type, first replacing a null value with the type's zero through the
                // converting setter.
                switch (this.Prop.IOType)
                {
                    case EValueType.Type_Bool:
                        if (this.Value == null)
                        {
                            this.Value = false;
                        }
                        return ((bool)this.Value).ToString();
                    case EValueType.Type_Integer:
                        if (this.Value == null)
                        {
                            this.Value = 0;
                        }
                        return ((int)this.Value).ToString();
                    case EValueType.Type_Integer64:
                        if (this.Value == null)
                        {
                            this.Value = (long)0;
                        }
                        return ((long)this.Value).ToString();
                    case EValueType.Type_Real:
                    case EValueType.Type_Double:
                        if (this.Value == null)
                        {
                            this.Value = 0.0;
                        }
                        // With a DisplayFormat, the en-US culture fixes the decimal point, so
                        // "{0:F1}" with 3.14 gives "3.1". Without a format, ToString follows the
                        // current culture.
                        if (!string.IsNullOrEmpty(Prop.DisplayFormat))
                        {
                            return string.Format(new CultureInfo("en-US"), this.Prop.DisplayFormat, (double)this.Value);
                        }
                        return ((double)this.Value).ToString();
                    case EValueType.Type_String:
                        if (this.Value==null)
                        {
                            this.Value = "";
                        }
                        return this.Value as string;
                    // StaticString channels show their composed Name instead of a value, and so
                    // does any unlisted type.
                    case EValueType.Type_StaticString:
                        return this.Name;
                    default:
                        return this.Name;
                }

            }
            set
            {
                // The text is converted to the channel's type, so "42" on an Integer channel
                // stores 42 and text that does not parse throws from Convert. The ValueBool,
                // ValueInt, ValueInt64 and ValueReal views are not announced here.
                this.Value = value;
                OnPropertyChanged("Value");
                OnPropertyChanged("ValueString");
            }
        }

        public string Name
        {
            get
            {
                // With HasUCHWithPLC true, a description "Door", a name "DI1" and an additional
                // name "Spare" give "Door (DI1) (Spare)". With the flag false or no description,
                // the result is "DI1 (Spare)".
                string strName;
                if (!string.IsNullOrEmpty(Prop.UCHWithPLCDescription)&&HasUCHWithPLC)
                {
                    strName = Prop.UCHWithPLCDescription + " (" + Prop.Name + ")";
                }
                else
                {
                    strName = Prop.Name;
                }
                // append addition into the original name.
                if (!string.IsNullOrEmpty(Prop.AdditionalName))
                {
                    strName = strName + " (" + Prop.AdditionalName + ")";
                }
                return strName;
            }
        }

        public string Unit
        {
            get
            {
                if (string.IsNullOrEmpty(Prop.DisplayUnit))
                {
                    return string.Empty;
                }
                // Formatting with "{0}" returns the unit text itself; a null or empty unit gives
                // an empty string.
                return string.Format("{0}",Prop.DisplayUnit);
            }
        }

        public bool IsBool
        {
            get
            {
                return this.Prop.IOType == EValueType.Type_Bool;
            }
        }

        public bool IsString
        {
            get
            {
                return (this.Prop.IOType == EValueType.Type_String) || (this.Prop.IOType == EValueType.Type_StaticString);
            }
        }

        /// <summary>
        /// IsInteger and IsReal each cover two IOType values, so a 64-bit or double channel tests
        /// the same as its narrower counterpart.
        /// </summary>
        public bool IsInteger
        {
            get
            {
                return (this.Prop.IOType == EValueType.Type_Integer || this.Prop.IOType == EValueType.Type_Integer64);
            }
        }

        public bool IsReal
        {
            get
            {
                return this.Prop.IOType == EValueType.Type_Real || this.Prop.IOType == EValueType.Type_Double;
            }
        }
        public bool IsFocusable
        {
            get
            {
                return this.Prop.Focusable;
            }
        }

        /// <summary>
        /// Update DisplayedIO, if the value changed, indicate PropertyChange event to notify UI update
        /// </summary>
        /// <param name="other"></param>
        public void Update(DisplayedIO other)
        {
            // A null source changes nothing.
            if (other == null)
            {
                return;
            }
            // Each part is copied and announced only when it differs, so bound views get events
            // only for real changes. Name depends on both the flag and Prop, so both branches
            // announce it.
            if (HasUCHWithPLC != other.HasUCHWithPLC)
            {
                HasUCHWithPLC = other.HasUCHWithPLC;
                OnPropertyChanged("HasUCHWithPLC");
                OnPropertyChanged("Name");
            }
            // This is a reference comparison, so an IOProperty instance with equal contents still
            // counts as changed and raises the type-test events.
            if (this.Prop != other.Prop)
            {
                this.Prop = other.Prop;
                OnPropertyChanged("Prop");
                OnPropertyChanged("Name");
                OnPropertyChanged("NameAndUnit");
                OnPropertyChanged("IsBool");
                OnPropertyChanged("IsString");
                OnPropertyChanged("IsInteger");
                OnPropertyChanged("IsReal");
            }
            if (this.DisplayProperty != other.DisplayProperty)
            {
                this.DisplayProperty = other.DisplayProperty;
                OnPropertyChanged("DisplayProperty");
            }
            if (this.IsEnabled != other.IsEnabled)
            {
                this.IsEnabled = other.IsEnabled;
                OnPropertyChanged("IsEnabled");
            }
            if (this.ValueForced != other.ValueForced)
            {
                this.ValueForced = other.ValueForced;
                OnPropertyChanged("ValueForced");
            }
            // Runs only when at least one side holds a value. Every typed view is announced on a
            // change because each of them reads the same storage.
            if (this.Value != null || other.Value != null)
            {
                if (this.Value!=null)
                {
                    if (other.Value != null)
                    {
                        // Equals on the boxed objects also requires matching types, so an int 5
                        // and a long 5 count as different and trigger a copy.
                        if (!this.Value.Equals(other.Value))
                        {
                            this.Value = other.Value;
                            OnPropertyChanged("Value");
                            OnPropertyChanged("ValueInt");
                            OnPropertyChanged("ValueBool");
                            OnPropertyChanged("ValueReal");
                            OnPropertyChanged("ValueInt64");
                            OnPropertyChanged("ValueString");
                        }
                    }
                    else
                    {
                        // For the listed types, assigning null goes through the setter, which
                        // stores the type's zero rather than null. No event is raised for it.
                        this.Value = null;
                    }
                }
                else
                {
                    // This item has no value yet, as in a StaticString copy, so the source value,
                    // known to be non-null here, is taken and announced.
                    this.Value = other.Value;
                    OnPropertyChanged("Value");
                    OnPropertyChanged("ValueInt");
                    OnPropertyChanged("ValueBool");
                    OnPropertyChanged("ValueReal");
                    OnPropertyChanged("ValueInt64");
                    OnPropertyChanged("ValueString");
                }
            }

        }

        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate to a local first means a handler removed between the null check
            // and the call cannot leave a null to invoke.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }
        #endregion

        #region IEquatable<DisplayedIO>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DisplayedIO p = obj as DisplayedIO;
            if ((object)p == null)
            {
                return false;
            }

            // Goes to the typed overload, so both paths use the same comparison.
            return Equals(p);
        }
        public bool Equals(DisplayedIO other)
        {
            if (other == null)
            {
                return false;
            }
            // Items compare by what a view shows: the formatted value text, the composed Name and
            // three flags. ID, unit and focusability are not compared, and reading ValueString can
            // fill a null value as a side effect.
            if (this.ValueString != other.ValueString
                || this.Name != other.Name
                || this.DisplayProperty != other.DisplayProperty
                || this.IsEnabled != other.IsEnabled
                || this.ValueForced != other.ValueForced)
            {
                return false;
            }
            return true;
        }
        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }

    /// <summary>
    /// Ordered collection of DisplayedIO items, compared and updated index by index.
    /// </summary>
    public class DisplayedIOList
    {
        /// <summary>
        /// Constructor, create the list of IO according to IOProperty
        /// </summary>
        /// <param name="u_Properties"></param>
        public DisplayedIOList(IOProperty[] u_Properties, bool u_boHasUCHWithPLC)
        {
            // Creates one item per property, in array order, each starting at its type's zero
            // value.
            this.IO = new System.Collections.Generic.List<DisplayedIO>();
            for (int i = 0; i < u_Properties.Length; i++)
            {
                this.IO.Add(new DisplayedIO(u_Properties[i],u_boHasUCHWithPLC));
            }
        }

        /// <summary>
        /// Copy consturctor, create the list of IO according to other.
        /// </summary>
        /// <param name="other"></param>
        public DisplayedIOList(DisplayedIOList other,bool u_boHasUCHWithPLC)
        {
            // A null source gives an empty list. Each item is copied with the given flag and
            // shares its source's IOProperty.
            this.IO = new System.Collections.Generic.List<DisplayedIO>();
            if (other != null)
            {
                for (int i = 0; i < other.IO.Count; i++)
                {
                    this.IO.Add(new DisplayedIO(other.IO[i],u_boHasUCHWithPLC));
                }
            }
        }

        public System.Collections.Generic.List<DisplayedIO> IO { get; set; }

        /// <summary>
        /// Update DisplayedIOList, it may affect DisplayedIO's item count,so do not forget to notify the container that might bound to this item.
        /// </summary>
        /// <param name="other"></param>
        public void Update(DisplayedIOList other)
        {
            // A null source or a source with a null list empties this list; a null list of its own
            // is left as it is.
            if (other == null || other.IO == null)
            {
                if (this.IO != null)
                {
                    this.IO.Clear();
                }
                return;
            }
            // When the counts differ, every item is replaced with new copies, each keeping its
            // source item's flag. Handlers attached to the old DisplayedIO objects therefore
            // receive no further events.
            if (this.IO.Count != other.IO.Count)
            {
                this.IO.Clear();
                for (int i = 0; i < other.IO.Count; i++)
                {
                    this.IO.Add(new DisplayedIO(other.IO[i], other.IO[i].HasUCHWithPLC));
                }
                return;
            }
            else
            {
                // When the counts match, items are updated in place and matched by position rather
                // than by ID, so the events come from the existing objects.
                for (int i = 0; i < other.IO.Count; i++)
                {
                    this.IO[i].Update(other.IO[i]);
                }
            }
        }

        #region IEquatable<DisplayedIOList>

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }
            DisplayedIOList p = obj as DisplayedIOList;
            if ((object)p == null)
            {
                return false;
            }

            return Equals(p);
        }
        public bool Equals(DisplayedIOList other)
        {
            if (other == null)
            {
                return false;
            }
            // Lists of different lengths are unequal. Otherwise the items are compared pairwise by
            // index with DisplayedIO.Equals.
            if (this.IO.Count != other.IO.Count)
            {
                return false;
            }
            for (int i = 0; i < this.IO.Count; i++)
            {
                if (!this.IO[i].Equals( other.IO[i]))
                {
                    return false;
                }
            }
            return true;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }
        #endregion
    }
}
