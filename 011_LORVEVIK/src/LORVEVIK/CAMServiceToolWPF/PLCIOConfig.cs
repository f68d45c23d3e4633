/*
 * Static lookup tables for PLC digital inputs, analog inputs and digital outputs, with one class
 * for each module group. Each class pairs a nested IO enum with a static Prop array of IOProperty
 * entries. An enum member's numeric value is the index of that channel's entry in Prop. Each entry
 * carries a channel number as its first argument, a text label, a bool flag and a value type: bool
 * for digital channels, double for analog ones. The Beckhoff input class adds per-device tables
 * that give descriptive names to the same eight channels. All data sits in static readonly fields,
 * and every constructor is empty.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// PLCDI1 covers channel numbers 0 to 15 as two bytes, labelled a (channels 0–7) and b
    /// (channels 8–15).
    /// </summary>
    public class PLCDI1
    {
        /// <summary>
        /// Member order follows Prop: all even bits of bytes a and b come first, then all odd bits.
        /// So ET200S_DI_1_2 is value 1 and selects Prop[1], whose channel number is 2. Reordering
        /// members without reordering Prop breaks this pairing.
        /// </summary>
        public enum IO
        {
            /// <summary>
            /// The suffix gives byte and bit, with byte 1 at channels 0–7 and byte 2 at 8–15. For
            /// example, ET200S_DI_2_0 is value 4, and Prop[4] carries channel 8 with label " 9
            /// (b.0)".
            /// </summary>
            ET200S_DI_1_0, ET200S_DI_1_2, ET200S_DI_1_4, ET200S_DI_1_6,
            ET200S_DI_2_0, ET200S_DI_2_2, ET200S_DI_2_4, ET200S_DI_2_6,
            /// <summary>
            /// Labels number each channel as its channel number plus one, so channel 1 gets " 2
            /// (a.1)" and channel 15 gets "16 (b.7)". Single-digit numbers are padded with a
            /// leading space so all labels are two characters before the bracket.
            /// </summary>
            ET200S_DI_1_1, ET200S_DI_1_3, ET200S_DI_1_5, ET200S_DI_1_7,
            ET200S_DI_2_1, ET200S_DI_2_3, ET200S_DI_2_5, ET200S_DI_2_7,
            /// <summary>
            /// MarkerEnd equals the member count, 16, which matches Prop.Length, so it must stay
            /// last.
            /// </summary>
            MarkerEnd
        }

        /// <summary>
        /// Every member is static, so an instance carries no state.
        /// </summary>
        public PLCDI1()
        {
        }

        // Who knew that Siemens would flip their TIA I/O comment sequence with the ET200SP I/O modules, smh. 

        public static readonly IOProperty[] Prop = new IOProperty[16]
        {
            new IOProperty( 0, " 1 (a.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 2, " 3 (a.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 4, " 5 (a.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 6, " 7 (a.6)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 8, " 9 (b.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(10, "11 (b.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(12, "13 (b.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(14, "15 (b.6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty( 1, " 2 (a.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 3, " 4 (a.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 5, " 6 (a.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 7, " 8 (a.7)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 9, "10 (b.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(11, "12 (b.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(13, "14 (b.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(15, "16 (b.7)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDI2 mirrors PLCDI1 for bytes 3 and 4, with the same order and the same labels. Its
    /// channel numbers run 16–31, so each Prop[i] here is 16 higher than PLCDI1.Prop[i].
    /// </summary>
    public class PLCDI2
    {
        public enum IO
        {
            /// <summary>
            /// Labels restart at 1, so a label alone does not separate PLCDI1 from PLCDI2 channels;
            /// the channel number does. For example, ET200S_DI_3_1 is value 8, and Prop[8] has
            /// channel 17 with label " 2 (a.1)".
            /// </summary>
            ET200S_DI_3_0, ET200S_DI_3_2, ET200S_DI_3_4, ET200S_DI_3_6,
            ET200S_DI_4_0, ET200S_DI_4_2, ET200S_DI_4_4, ET200S_DI_4_6,
            ET200S_DI_3_1, ET200S_DI_3_3, ET200S_DI_3_5, ET200S_DI_3_7,
            ET200S_DI_4_1, ET200S_DI_4_3, ET200S_DI_4_5, ET200S_DI_4_7,
            /// <summary>
            /// MarkerEnd is 16, the length of Prop.
            /// </summary>
            MarkerEnd
        }

        public PLCDI2()
        {
        }

        // Who knew that Siemens would flip their TIA I/O comment sequence with the ET200SP I/O modules, smh. 

        public static readonly IOProperty[] Prop = new IOProperty[16]
        {
            new IOProperty(16, " 1 (a.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(18, " 3 (a.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(20, " 5 (a.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(22, " 7 (a.6)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(24, " 9 (b.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(26, "11 (b.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(28, "13 (b.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(30, "15 (b.6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(17, " 2 (a.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(19, " 4 (a.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(21, " 6 (a.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(23, " 8 (a.7)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(25, "10 (b.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(27, "12 (b.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(29, "14 (b.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(31, "16 (b.7)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDI3 lists eleven inputs with channel numbers 4096–4106 in plain ascending order, unlike
    /// the interleaved ET200S tables. Each label gives a terminal number and, in brackets, the DI
    /// name that the enum member mirrors.
    /// </summary>
    public class PLCDI3
    {
        public enum IO
        {
            /// <summary>
            /// DI_0–DI_6 are values 0–6 and DI_16–DI_19 are values 7–10, so the number in a member
            /// name is not its index. For example, DI_16 selects Prop[7], which has channel 4103
            /// and label " 41 (DI16)".
            /// </summary>
            DI_0,
            DI_1,
            DI_2,
            DI_3,
            DI_4,
            DI_5,
            DI_6,
            DI_16,
            DI_17,
            DI_18,
            DI_19,
            /// <summary>
            /// MarkerEnd is 11, matching Prop.Length.
            /// </summary>
            MarkerEnd
        }

        public PLCDI3()
        {
        }

        /// <summary>
        /// For every entry here, the channel number equals 4096 plus the IO value. The declared
        /// size of 11 must match both the initializer count and IO.MarkerEnd.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[11]
        {
            new IOProperty(4096, " 5 (DI0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4097, " 6 (DI1+)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4098, " 7 (DI2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4099, " 8 (DI3+)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4100, " 16 (DI4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4101, " 17 (DI5+)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4102, " 67 (DI6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(4103, " 41 (DI16)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4104, " 42 (DI17)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4105, " 43 (DI18)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4106, " 44 (DI19)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCAI describes eight analog inputs read as doubles. Its IO enum is private, so code outside
    /// the class reaches entries by index 0–7 rather than by member name.
    /// </summary>
    public class PLCAI
    {
        public PLCAI()
        {
        }

        /// <summary>
        /// Prop uses IO even though IO is declared further down, which C# allows inside a class.
        /// Each channel number is the enum value cast to int, 0–7, and each label "I1:"–"I8:" is
        /// one above it. In .NET composite formatting, "{0:0.00} %" renders 7.456 as "7.46 %" and 3
        /// as "3.00 %".
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[8]
        {
            new IOProperty(  (int)IO.ET200S_AI_0, "I1:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_1, "I2:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_5, "I6:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_6, "I7:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty(  (int)IO.ET200S_AI_7, "I8:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null)
        };

        /// <summary>
        /// Being private, this enum is used only by the Prop initializer above.
        /// </summary>
        private enum IO
        {
            /// <summary>
            /// Values 0–7 map one-to-one to Prop indices and channel numbers.
            /// </summary>
            ET200S_AI_0, ET200S_AI_1, ET200S_AI_2, ET200S_AI_3, ET200S_AI_4, ET200S_AI_5, ET200S_AI_6, ET200S_AI_7,
            /// <summary>
            /// ET200S_AI_END is an alias of MarkerEnd; both equal 8, the entry count.
            /// </summary>
            MarkerEnd, ET200S_AI_END = MarkerEnd
        }
    }

    /// <summary>
    /// PLCDO1 describes eight outputs at channel numbers 0–7 in even-then-odd order. Unlike the
    /// 16-channel tables, its labels number entries by position (1–8) rather than by channel number
    /// plus one, so channel 1 is labelled "5 (.1)".
    /// </summary>
    public class PLCDO1
    {
        public enum IO
        {
            /// <summary>
            /// ET200S_DO_1_6 is value 3, which selects Prop[3] with channel 6 and label "4 (.6)".
            /// </summary>
            ET200S_DO_1_0, ET200S_DO_1_2, ET200S_DO_1_4, ET200S_DO_1_6,
            ET200S_DO_1_1, ET200S_DO_1_3, ET200S_DO_1_5, ET200S_DO_1_7,
            MarkerEnd
        }

        public PLCDO1()
        {
        }

        /// <summary>
        /// The first three entries, channels 0, 2 and 4, pass false as the fifth argument, while
        /// every other entry in this file passes true. Keep that flag with its channel if rows are
        /// reordered.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[8]
        {
            new IOProperty(0, "1 (.0)", null, null, false, EValueType.Type_Bool, null, null),
            new IOProperty(2, "2 (.2)", null, null, false, EValueType.Type_Bool, null, null),
            new IOProperty(4, "3 (.4)", null, null, false, EValueType.Type_Bool, null, null),
            new IOProperty(6, "4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(1, "5 (.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(3, "6 (.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(5, "7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(7, "8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDO2 describes 16 outputs with the same channel numbers (0–15), order and labels as
    /// PLCDI1.
    /// </summary>
    public class PLCDO2
    {
        public enum IO
        {
            /// <summary>
            /// These member names restart at ET200S_DO_1_0, but because each enum is nested they
            /// are distinct from PLCDO1.IO members of the same name. PLCDO2.IO.ET200S_DO_1_1 is
            /// value 8, while PLCDO1.IO.ET200S_DO_1_1 is value 4.
            /// </summary>
            ET200S_DO_1_0, ET200S_DO_1_2, ET200S_DO_1_4, ET200S_DO_1_6,
            ET200S_DO_2_0, ET200S_DO_2_2, ET200S_DO_2_4, ET200S_DO_2_6,
            ET200S_DO_1_1, ET200S_DO_1_3, ET200S_DO_1_5, ET200S_DO_1_7,
            ET200S_DO_2_1, ET200S_DO_2_3, ET200S_DO_2_5, ET200S_DO_2_7,
            /// <summary>
            /// MarkerEnd is 16, matching Prop.Length.
            /// </summary>
            MarkerEnd
        }

        public PLCDO2()
        {
        }

        // Who knew that Siemens would flip their TIA I/O comment sequence with the ET200SP I/O modules, smh. 

        public static readonly IOProperty[] Prop = new IOProperty[16]
        {
            new IOProperty( 0, " 1 (a.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 2, " 3 (a.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 4, " 5 (a.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 6, " 7 (a.6)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 8, " 9 (b.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(10, "11 (b.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(12, "13 (b.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(14, "15 (b.6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty( 1, " 2 (a.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 3, " 4 (a.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 5, " 6 (a.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 7, " 8 (a.7)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty( 9, "10 (b.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(11, "12 (b.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(13, "14 (b.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(15, "16 (b.7)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDO3 covers four outputs at channel numbers 16–19, again with even bits first. Each label
    /// names two terminals; for example, channel 16 is " 1,5 (.0)".
    /// </summary>
    public class PLCDO3
    {
        public enum IO
        {
            /// <summary>
            /// ET200S_DO_3_1 is value 2, which selects Prop[2] with channel 17 and label " 2,6
            /// (.1)".
            /// </summary>
            ET200S_DO_3_0, ET200S_DO_3_2,
            ET200S_DO_3_1, ET200S_DO_3_3,
            /// <summary>
            /// MarkerEnd is 4, matching Prop.Length.
            /// </summary>
            MarkerEnd
        }

        public PLCDO3()
        {
        }

        // Who knew that Siemens would flip their TIA I/O comment sequence with the ET200SP I/O modules, smh. 

        public static readonly IOProperty[] Prop = new IOProperty[4]
        {
            new IOProperty(16, " 1,5 (.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(18, " 3,7 (.2)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(17, " 2,6 (.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(19, " 4,8 (.3)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDO4 is laid out like PLCDO3 with identical labels and channel numbers 24–27. Each Prop[i]
    /// here is PLCDO3.Prop[i]'s channel plus 8; for example, index 2 is 17 there and 25 here.
    /// </summary>
    public class PLCDO4
    {
        public enum IO
        {
            ET200S_DO_4_0, ET200S_DO_4_2,
            ET200S_DO_4_1, ET200S_DO_4_3,
            /// <summary>
            /// MarkerEnd is 4, matching Prop.Length.
            /// </summary>
            MarkerEnd
        }

        public PLCDO4()
        {
        }

        // Who knew that Siemens would flip their TIA I/O comment sequence with the ET200SP I/O modules, smh. 

        public static readonly IOProperty[] Prop = new IOProperty[4]
        {
            new IOProperty(24, " 1,5 (.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(26, " 3,7 (.2)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(25, " 2,6 (.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(27, " 4,8 (.3)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDO5 lists seven outputs with channel numbers from 4096: the three RO entries take
    /// 4096–4098 and the four DO entries take 4100–4103. Because 4099 is skipped, the channel
    /// number is not 4096 plus the IO value for the DO members, so look channels up through Prop
    /// rather than computing them.
    /// </summary>
    public class PLCDO5
    {
        public enum IO
        {
            /// <summary>
            /// The RO members count from 0, while their labels name RO1–RO3; for example,
            /// SINAMICS_RO_0 has label "22 COM (RO1)".
            /// </summary>
            SINAMICS_RO_0,
            SINAMICS_RO_1,
            SINAMICS_RO_2,
            /// <summary>
            /// SINAMICS_DO_24 is value 3, which selects Prop[3] with channel 4100 and label "51
            /// (DO24)".
            /// </summary>
            SINAMICS_DO_24,
            SINAMICS_DO_25,
            SINAMICS_DO_26,
            SINAMICS_DO_27,
            /// <summary>
            /// MarkerEnd is 7, matching Prop.Length.
            /// </summary>
            MarkerEnd
        }

        public PLCDO5()
        {
        }

        public static readonly IOProperty[] Prop = new IOProperty[7]
        {
            new IOProperty(4096, "22 COM (RO1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4097, "20 COM (RO2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4098, "25 COM (RO3)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(4100, "51 (DO24)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4101, "52 (DO25)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4102, "53 (DO26)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4103, "54 (DO27)", null, null, true, EValueType.Type_Bool, null, null)
        };
    }

    /// <summary>
    /// PLCDI1_Beckhoff describes eight inputs at channel numbers 0–7 in even-then-odd order, with
    /// labels numbered by position as in PLCDO1. Prop holds plain terminal labels, while
    /// PropNamesPerDevice holds the same eight channels once per device with descriptive names.
    /// </summary>
    public class PLCDI1_Beckhoff
    {
        public enum IO
        {
            /// <summary>
            /// Member names count 1–8 in declaration order, matching the Prop labels rather than
            /// channel numbers. For example, CX9020_DI_2 is value 1, and Prop[1] has channel 2 with
            /// label " 2 (.2)".
            /// </summary>
            CX9020_DI_1, CX9020_DI_2, CX9020_DI_3, CX9020_DI_4, CX9020_DI_5, CX9020_DI_6, CX9020_DI_7, CX9020_DI_8,
            /// <summary>
            /// MarkerEnd is 8, matching Prop.Length and the length of each inner device table.
            /// </summary>
            MarkerEnd
        }

        public PLCDI1_Beckhoff()
        {
        }

        /// <summary>
        /// Each inner table of PropNamesPerDevice repeats this channel order index for index. A
        /// change of order here therefore has to be made in every table there to keep them aligned.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[8]
        {
            new IOProperty(0, " 1 (.0)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(2, " 2 (.2)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(4, " 3 (.4)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

            new IOProperty(1, " 5 (.1)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(3, " 6 (.3)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
            new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
        };

        /// <summary>
        /// Seven tables of eight entries, reached by position: 0 LoadPort 1, 1 Laser 1, 2 Laser 2,
        /// 3 an unlabelled table identical to Laser 1, 4 Extended Profile, 5 Air Floater, 6
        /// LoadPort 2. Inserting a table shifts every later index. In a named entry the second
        /// argument is the description and the third is the terminal label. Unnamed channels put
        /// the terminal label second and null third; for example, Laser 1 channel 6 is " 4 (.6)"
        /// with null.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice = new IOProperty[][]
        {
            new[] // LoadPort 1
            {
                new IOProperty(0, "Front cover 1 diagnostic", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "Laser feedback", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Cooling feedback", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, "X drive feedback", " 4 (.6)", null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, "Front cover 2 diagnostic", " 5 (.1)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "AOM feedback", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, "Suction feedback", " 7 (.5)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, "Drive Z feedback", " 8 (.7)", null, true, EValueType.Type_Bool, null, null)
            },

            new[] // Laser 1
            {
                new IOProperty(0, "Laser circuit breaker OK", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "Chiller circuit breaker OK", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Drives circuit breaker OK", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, "AOM circuit breaker OK", " 5 (.1)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "Suction circuit breaker OK", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            },

            new[] // Laser 2
            {
                new IOProperty(0, "Laser circuit breaker OK", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "Chiller circuit breaker OK", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Drives circuit breaker OK", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, " 5 (.1)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "Suction circuit breaker OK", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            },

            new[]
            {
                new IOProperty(0, "Laser circuit breaker OK", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "Chiller circuit breaker OK", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Drives circuit breaker OK", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, "AOM circuit breaker OK", " 5 (.1)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "Suction circuit breaker OK", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            },
            
            new[] // Extended Profile
            {
                new IOProperty(0, "LDC 1 OK", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "LDC 3 OK", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "LDC 5 OK", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, "Front cover 1 diagnostic", "4 (.6)", null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, "LDC 2 OK", " 5 (.1)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "LDC 4 OK", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, "LDC 6 OK", " 7 (.5)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            },

            new[] // Air Floater
            {
                new IOProperty(0, "Laser circuit breaker OK", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, " 2 (.2)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Drives circuit breaker OK", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, " 5 (.1)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, " 6 (.3)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            },
            
            new[] // LoadPort 2
            {
                new IOProperty(0, "Front cover 1 diagnostic", " 1 (.0)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(2, "Laser feedback", " 2 (.2)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(4, "Cooling feedback", " 3 (.4)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(6, " 4 (.6)", null, null, true, EValueType.Type_Bool, null, null),

                new IOProperty(1, " 5 (.1)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(3, "Suction feedback", " 6 (.3)", null, true, EValueType.Type_Bool, null, null),
                new IOProperty(5, " 7 (.5)", null, null, true, EValueType.Type_Bool, null, null),
                new IOProperty(7, " 8 (.7)", null, null, true, EValueType.Type_Bool, null, null)
            }
        };


    }

}
