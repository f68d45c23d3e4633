/*
 * Holds fixed lookup tables for 31 digital I/O points. Prop is a master table that gives each
 * point a short label and a connector string. The IO enum's member order matches the rows of Prop.
 * PropNamesPerDevice repeats the same 31 points in the same order for each of seven machines, with
 * machine-specific descriptive labels. Every table is a static readonly field built when the type
 * is initialized, so nothing has to be created or called before reading them. A point is found by
 * position: one row index picks the same point in Prop and in every machine's array, and an IO
 * value cast to int gives that index.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// DO holds only static data plus an empty constructor, so the tables are read through the type
    /// name, as in DO.Prop, and creating a DO instance adds nothing.
    /// </summary>
    public class DO
    {
        /// <summary>
        /// Master table of 31 rows, one per IO member and in the same order. Each row passes a
        /// number, a short label, a connector string and a fourth value that is null except in the
        /// last row. The number is not the row index: row 7 (IO.OA9) carries 20 and row 27
        /// (IO.CO32) carries 0, and the numbers used are 0 to 3 and 7 to 33, each once. Some labels
        /// add a second part after a comma, as in "IA7,Laser-En". readonly fixes only the array
        /// reference, so writing to an element changes that row for every reader.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[] {
            new IOProperty(7, "IA1", "X1.1" , null),
            new IOProperty(8, "IA3", "X1.2", null),
            new IOProperty(9, "IA7,Laser-En", "X1.4" , null),
            new IOProperty(21, "OA1", "X1.29" , null),
            new IOProperty(22, "OA2", "X2.29" , null),        
            new IOProperty(25, "OA5", "X1.31" , null),      
            new IOProperty(29, "OA6", "X2.31" , null),      
            new IOProperty(20, "OA9", "X1.33" , null),
            new IOProperty(33, "OA10", "X2.33" , null),        
            new IOProperty(24, "OA13", "X1.35" , null),      
            new IOProperty(28, "OA14", "X2.35" , null),  
            new IOProperty(32, "OA16", "X2.36" , null),      
            new IOProperty(19, "OA17", "X1.37" , null),
            new IOProperty(27, "OA18", "X2.37" , null),        
            new IOProperty(31, "OA20", "X2.38" , null),      
            new IOProperty(26, "OA22", "X2.39" , null),      
            new IOProperty(23, "OA23", "X1.40" , null),
            new IOProperty(30, "OA24", "X2.40" , null),
            new IOProperty(13, "OA26,X-Slow", "X2.41" , null),
            new IOProperty(17, "OA28,Z-Slow", "X2.42" , null),
            new IOProperty(18, "OA29", "X1.43" , null),
            new IOProperty(12, "OA30", "X2.43" , null),
            new IOProperty(16, "OA32", "X2.44" , null),
            new IOProperty(11, "OC1", "X6.29" , null),
            new IOProperty(15, "OC5", "X6.31" , null),
            new IOProperty(10, "OC9", "X6.33" , null),
            new IOProperty(14, "OC13", "X6.35" , null),
            new IOProperty(0, "CO3.2", "X2.17" , null),
            new IOProperty(1, "CO3.4", "X2.18" , null),
            new IOProperty(2, "CO3.6", "X2.19" , null),
            new IOProperty(3, "LEDRed", null, "inverted"),
        };

        /// <summary>
        /// Empty constructor that sets nothing, because all of the class's data lives in static
        /// fields.
        /// </summary>
        public DO()
        {

        }
        /// <summary>
        /// Names the rows of Prop by position. Members count up from IA1 = 0 with no gaps, so each
        /// value cast to int indexes the Prop row whose label starts with the member name, and the
        /// same index picks the same point in every array of PropNamesPerDevice. Inserting or
        /// reordering a member without making the same change in every table shifts all later
        /// lookups onto the wrong row.
        /// </summary>
        public enum IO
        {
            /// <summary>
            /// Set to 0 explicitly so the numbering starts at the first row of Prop; the three IA
            /// members take rows 0 to 2, whose numbers are 7, 8 and 9.
            /// </summary>
            IA1 = 0,
            IA3,
            /// <summary>
            /// Matches the Prop row labelled "IA7,Laser-En"; the member name keeps only the part
            /// before the comma. Machines 1 to 6 label this point on X1.4 as laser enable, while
            /// Machine 0 gives it no label.
            /// </summary>
            IA7,

            /// <summary>
            /// OA members start at row 3, and their suffixes skip numbers (1, 2, 5, 6, 9, ...) just
            /// as the Prop labels do; row 3 (OA1) carries number 21 on connector X1.29.
            /// </summary>
            OA1,
            OA2,
            OA5,
            OA6,
            OA9,
            OA10,
            OA13,
            OA14,
            OA16,

            /// <summary>
            /// Rows 12 to 22 continue the OA outputs; OA17 at row 12 carries number 19 on connector
            /// X1.37, which Machine 1 labels "Vacuum on drum".
            /// </summary>
            OA17,
            OA18,
            OA20,
            OA22,
            OA23,
            OA24,
            /// <summary>
            /// Row 18 matches the Prop label "OA26,X-Slow", with number 13 on X2.41; as with IA7,
            /// the text after the comma is not part of the member name.
            /// </summary>
            OA26,
            OA28,
            OA29,
            OA30,
            OA32,

            /// <summary>
            /// Rows 23 to 26 are the four OC points on connector X6, from X6.29 to X6.35. Their
            /// labels differ the most between machines: row 23 is "No filter cleaning" on Machines
            /// 0 and 1 and "Shutter open" on Machine 4.
            /// </summary>
            OC1,
            OC5,
            OC9,
            OC13,

            /// <summary>
            /// Rows 27 to 29 match the Prop labels "CO3.2", "CO3.4" and "CO3.6", with the dot left
            /// out because a C# identifier cannot contain one. Their numbers are 0, 1 and 2.
            /// </summary>
            CO32,
            CO34,
            CO36,

            /// <summary>
            /// Row 30, number 3, is the only row in any table with a null connector string and the
            /// fourth value "inverted".
            /// </summary>
            LEDRed,
            /// <summary>
            /// Not a row: its value, 31, equals the row count of Prop and of each machine array, so
            /// it can serve as an exclusive upper bound when looping over IO values. Used as an
            /// index into those arrays, it throws IndexOutOfRangeException.
            /// </summary>
            MarkerEnd
        };


        /// <summary>
        /// Per-machine label tables, indexed first by machine number 0 to 6 and then by the same
        /// row index as Prop and IO; an outer index of 7 or more throws IndexOutOfRangeException.
        /// Every inner array repeats Prop's numbers and connector strings in Prop's order. Rows
        /// without a descriptive label pass only the number and the connector string, while rows
        /// with one pass the label before the connector, as in Machine 1 row 1, (8,
        /// "AOM-PWS-Shutdown", "X1.2"). A new machine needs all 31 rows in this order, ending with
        /// the LEDRed row.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice = new IOProperty[][] {
            // Machine 0
            new IOProperty[] {
                 new IOProperty(7, "X1.1"),
                 new IOProperty(8, "X1.2"),
                 new IOProperty(9, "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "X2.35"),
                new IOProperty(32, "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "No filter cleaning", "X6.29"),
                 new IOProperty(15, "Lense rinse valve", "X6.31"),
                 new IOProperty(10, "Open tension roller claws", "X6.33"),
                 new IOProperty(14, "Start fibre laser", "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },

                // Machine 1
                new IOProperty[] {
                 new IOProperty(7, "X1.1"),
                 new IOProperty(8, "AOM-PWS-Shutdown", "X1.2"),
                 new IOProperty(9, "Laser-Enable", "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "Drum vaccum pump", "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "Vacuum on drum", "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "No filter cleaning", "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },

                // Machine 2
                new IOProperty[] {
                 new IOProperty(7, "X1.1"),
                 new IOProperty(8, "X1.2"),
                 new IOProperty(9, "Laser-Enable", "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },

                // Machine 3
                new IOProperty[] {
                 new IOProperty(7, "X1.1"),
                 new IOProperty(8, "AOM-PWS-Shutdown", "X1.2"),
                 new IOProperty(9, "Laser-Enable", "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },
                // Machine 4
                new IOProperty[] {
                 new IOProperty(7, "Laser reset", "X1.1"),
                 new IOProperty(8, "X1.2"),
                 new IOProperty(9, "Laser enable", "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                 new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "Support ring clamps open", "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "Shutter open", "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },
                // Machine 5
                new IOProperty[] {
                 new IOProperty(7, "Laser reset", "X1.1"),
                 new IOProperty(8, "X1.2"),
                 new IOProperty(9, "Laser-Enable", "X1.4"),
                 new IOProperty(21, "Line Laser", "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                 new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },
                // Machine 6
                new IOProperty[] {
                 new IOProperty(7, "X1.1"),
                 new IOProperty(8, "X1.2"),
                 new IOProperty(9, "Laser-Enable", "X1.4"),
                 new IOProperty(21, "X1.29"),
                 new IOProperty(22, "X2.29"),
                 new IOProperty(25, "X1.31"),
                 new IOProperty(29, "X2.31"),
                 new IOProperty(20, "X1.33"),
                 new IOProperty(33, "X2.33"),
                 new IOProperty(24, "X1.35"),
                 new IOProperty(28, "Signal lamp green", "X2.35"),
                 new IOProperty(32, "Signal lamp yellow", "X2.36"),
                 new IOProperty(19, "X1.37"),
                 new IOProperty(27, "Signal lamp red", "X2.37"),
                 new IOProperty(31, "X2.38"),
                 new IOProperty(26, "X2.39"),
                 new IOProperty(23, "X1.40"),
                 new IOProperty(30, "X2.40"),
                 new IOProperty(13, "X2.41"),
                 new IOProperty(17, "X2.42"),
                 new IOProperty(18, "X1.43"),
                 new IOProperty(12, "X2.43"),
                 new IOProperty(16, "X2.44"),
                 new IOProperty(11, "X6.29"),
                 new IOProperty(15, "X6.31"),
                 new IOProperty(10, "X6.33"),
                 new IOProperty(14, "X6.35"),
                 new IOProperty(0, "X2.17"),
                 new IOProperty(1, "X2.18"),
                 new IOProperty(2, "X2.19"),

                new IOProperty(3, "LEDRed", null,"inverted"),
            },
            };
    }
}
