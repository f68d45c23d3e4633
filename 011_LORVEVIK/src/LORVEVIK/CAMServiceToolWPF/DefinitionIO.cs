/*
 * Fixed lookup tables pair each digital input or output channel with an integer number and a
 * display label. There is one class per group of channels. Each class has an enum that names its
 * channels, a default Prop array, and a PropNamesPerDevice table of seven rows. The rows repeat
 * the same numbers in the same order, and some rows add an extra text before a channel's label.
 * Nothing is computed: all entries are set once in static readonly fields and shared by every
 * caller. In each class, the enum's MarkerEnd value equals the entry count of Prop and of every
 * row, and this stays true only while all three are changed together.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
#region Parameter settings IO

    /// <summary>
    /// Eight input channels numbered 8 to 15. Entries are listed in label order rather than numeric
    /// order, so the numbers run 8, 10, 12, 14, 9, 11, 13, 15.
    /// </summary>
    public class PLCDI2_Beckhoff
    {
        /// <summary>
        /// Empty constructor; every member is static, so no instance is needed to reach the tables.
        /// </summary>
        public PLCDI2_Beckhoff()
        {
        }
        /// <summary>
        /// Members count from 0, so MarkerEnd takes the next value, 8, which equals the length of
        /// Prop and of each row below.
        /// </summary>
        public enum IO
        {
            CX9020_DI_1 = 0,
            CX9020_DI_2,
            CX9020_DI_3,
            CX9020_DI_4,
            CX9020_DI_5,
            CX9020_DI_6,
            CX9020_DI_7,
            CX9020_DI_8,

            MarkerEnd,
        }
        /// <summary>
        /// Default entries, identical to row 0 of PropNamesPerDevice. The suffix in parentheses is
        /// the number minus 8: number 10 gives ".2" and number 9 gives ".1", so 10 is the second
        /// entry and 9 the fifth. Labels here start with a space, unlike the labels in the output
        /// classes.
        /// </summary>
        public static readonly IOProperty[] Prop = {
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
        };       
        /// <summary>
        /// Seven rows of eight entries, each in the same order as Prop so that positions line up.
        /// Rows 0, 4 and 6 carry only the plain labels. Row 1 adds texts for 8, 10 and 12; row 2
        /// for 12 and 11; row 3 for 8, 10, 12 and 11; row 5 for 12 only. In a three-argument entry
        /// the extra text comes second and the plain label last, as in (8, "AOM waterflow OK", " 1
        /// (.0)").
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
            new IOProperty[]{
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, "AOM waterflow OK", " 1 (.0)"),
            new IOProperty(10, "AOM housing water level OK", " 2 (.2)"),
            new IOProperty(12, "Servo fan diag OK", " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, "Servo fan diag OK", " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, "Suction/Support ring OK", " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, "AOM waterflow OK", " 1 (.0)"),
            new IOProperty(10, "AOM housing water level OK", " 2 (.2)"),
            new IOProperty(12, "Servo fan diag OK", " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, "Suction/Support ring OK", " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, "Servo fan diag OK", " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },
            new IOProperty[]{
            new IOProperty(8, " 1 (.0)"),
            new IOProperty(10, " 2 (.2)"),
            new IOProperty(12, " 3 (.4)"),
            new IOProperty(14, " 4 (.6)"),
            new IOProperty(9, " 5 (.1)"),
            new IOProperty(11, " 6 (.3)"),
            new IOProperty(13, " 7 (.5)"),
            new IOProperty(15, " 8 (.7)"),
            },	
        };
    }

    /// <summary>
    /// Seven input channels with consecutive numbers 4096 to 4102 and labels X06.0 to X06.6. Unlike
    /// the eight-input class above, numeric order and label order agree here.
    /// </summary>
    public class PLCDI4_Beckhoff
    {
        public PLCDI4_Beckhoff()
        {
        }
        /// <summary>
        /// Seven members, so MarkerEnd is 7, matching the seven entries of Prop and of each row.
        /// </summary>
        public enum IO
        {
            AX5000_DI_0 = 0,
            AX5000_DI_1,
            AX5000_DI_2,
            AX5000_DI_3,
            AX5000_DI_4,
            AX5000_DI_5,
            AX5000_DI_6,
            
            MarkerEnd,
        }
        /// <summary>
        /// Default entries. Position n holds number 4096 plus n and label X06.n; for example,
        /// position 3 holds 4099 and X06.3.
        /// </summary>
        public static readonly IOProperty[] Prop = {
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
        };
        /// <summary>
        /// All seven rows repeat Prop exactly, and none uses the three-argument form that adds a
        /// text in the other classes.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
             new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
             },	
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
            },
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
            },
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
             },	
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
             },	
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
            },
            new IOProperty[]{
            new IOProperty(4096, "X06.0"),
            new IOProperty(4097, "X06.1"),
            new IOProperty(4098, "X06.2"),
            new IOProperty(4099, "X06.3"),
            new IOProperty(4100, "X06.4"),
            new IOProperty(4101, "X06.5"),
            new IOProperty(4102, "X06.6"),
            }
        };
    }

    /// <summary>
    /// Four output channels numbered 4 to 7, listed by label as 4, 6, 5, 7. The leading label
    /// digits jump 1, 4, 5, 8, while the suffix in parentheses is the number minus 4: number 6
    /// gives ".2".
    /// </summary>
    public class PLCDO1_Beckhoff
    {
        public PLCDO1_Beckhoff()
        {
        }
        /// <summary>
        /// MarkerEnd is 4, the entry count of Prop and of each row.
        /// </summary>
        public enum IO
        {
            CX9020_DO_1= 0,
            CX9020_DO_2,
            CX9020_DO_3,
            CX9020_DO_4,

            MarkerEnd,
        }
        /// <summary>
        /// Same entries as row 0 of PropNamesPerDevice.
        /// </summary>
        public static readonly IOProperty[] Prop = {
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "8 (.3)"),
        };
        /// <summary>
        /// Rows 0 and 4 are plain. Rows 1, 2, 3 and 5 give a text to number 7, which sits last in
        /// every row, and row 6 gives texts to both 4 and 7.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
             new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "8 (.3)"),
             },
            new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "External job ready", "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "External job ready", "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "External job ready", "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(4, "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "External job ready", "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(4, "Shutter open", "1 (.0)"),
            new IOProperty(6, "4 (.2)"),
            new IOProperty(5, "5 (.1)"),
            new IOProperty(7, "External job ready", "8 (.3)"),
            } ,
        };
    }

    /// <summary>
    /// Same layout and labels as the four-output class above, but with numbers 8 to 11, listed 8,
    /// 10, 9, 11, so the suffix is the number minus 8. Its enum member names repeat those of the
    /// other two four-output classes, and only the enclosing class tells them apart.
    /// </summary>
    public class PLCDO2_Beckhoff
    {
        public PLCDO2_Beckhoff()
        {
        }
        /// <summary>
        /// MarkerEnd is 4, matching Prop and each row.
        /// </summary>
        public enum IO
        {
            CX9020_DO_1 = 0,
            CX9020_DO_2,
            CX9020_DO_3,
            CX9020_DO_4,

            MarkerEnd,
        }
        /// <summary>
        /// Same entries as row 0 of PropNamesPerDevice.
        /// </summary>
        public static readonly IOProperty[] Prop = {
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
        };
        /// <summary>
        /// All seven rows equal Prop; no row gives a channel an extra text.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
             new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
             },
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(8, "1 (.0)"),
            new IOProperty(10, "4 (.2)"),
            new IOProperty(9, "5 (.1)"),
            new IOProperty(11, "8 (.3)"),
            }
        };
    }

    /// <summary>
    /// Third four-output group, with numbers 12 to 15 listed 12, 14, 13, 15. The suffix is the
    /// number minus 12, and the leading label digits 1, 4, 5, 8 repeat those of the other two
    /// groups.
    /// </summary>
    public class PLCDO3_Beckhoff
    {
        public PLCDO3_Beckhoff()
        {
        }
        /// <summary>
        /// MarkerEnd is 4, matching Prop and each row.
        /// </summary>
        public enum IO
        {
            CX9020_DO_1 = 0,
            CX9020_DO_2,
            CX9020_DO_3,
            CX9020_DO_4,

            MarkerEnd,
        }
        /// <summary>
        /// Same entries as row 0 of PropNamesPerDevice.
        /// </summary>
        public static readonly IOProperty[] Prop = {
            new IOProperty(12, "1 (.0)"),
            new IOProperty(14, "4 (.2)"),
            new IOProperty(13, "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
        };
        /// <summary>
        /// Rows 0, 4 and 6 are plain. Rows 1 to 3 give texts to 12, 14 and 13, and row 5 to 12 and
        /// 13 but not 14. Number 15 has no text in any row. The text "Shutter open" also appears
        /// for number 4 in row 6 of the first four-output class.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
             new IOProperty[]{
            new IOProperty(12, "1 (.0)"),
            new IOProperty(14, "4 (.2)"),
            new IOProperty(13, "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
             },
            new IOProperty[]{
            new IOProperty(12, "Shutter open", "1 (.0)"),
            new IOProperty(14, "Lense rinse air", "4 (.2)"),
            new IOProperty(13, "Servo fan ctrl", "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(12, "Shutter open", "1 (.0)"),
            new IOProperty(14, "Lense rinse air", "4 (.2)"),
            new IOProperty(13, "Servo fan ctrl", "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(12, "Shutter open", "1 (.0)"),
            new IOProperty(14, "Lense rinse air", "4 (.2)"),
            new IOProperty(13, "Servo fan ctrl", "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(12, "1 (.0)"),
            new IOProperty(14, "4 (.2)"),
            new IOProperty(13, "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(12, "Shutter open", "1 (.0)"),
            new IOProperty(14, "4 (.2)"),
            new IOProperty(13, "Servo fan ctrl", "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            } ,
            new IOProperty[]{
            new IOProperty(12, "1 (.0)"),
            new IOProperty(14, "4 (.2)"),
            new IOProperty(13, "5 (.1)"),
            new IOProperty(15, "8 (.3)"),
            }
        };
    }

    /// <summary>
    /// A single output channel, number 4103 with label X06.7. It follows directly after the
    /// seven-input group's numbers 4096 to 4102 and labels X06.0 to X06.6.
    /// </summary>
    public class PLCDO4_Beckhoff
    {
        public PLCDO4_Beckhoff()
        {
        }
        /// <summary>
        /// One member, so MarkerEnd is 1, the length of Prop and of each row.
        /// </summary>
        public enum IO
        {
            AX5000_7 = 0,

            MarkerEnd,
        }
        public static readonly IOProperty[] Prop = {
            new IOProperty(4103, "X06.7"),
        };
        /// <summary>
        /// Seven identical one-entry rows, each equal to Prop.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice =
        {
             new IOProperty[]{
            new IOProperty(4103, "X06.7"),
             },
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            } ,
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            } ,
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            } ,
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            } ,
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            } ,
            new IOProperty[]{
            new IOProperty(4103, "X06.7"),
            }
        };
    }
    #endregion
}
