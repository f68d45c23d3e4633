/*
 * Holds fixed display metadata for ten analog input channels and two analog output channels. Each
 * channel is an IOProperty built from a channel index, label text, a double value type and a
 * two-decimal format string. In each class a private enum numbers the channels from zero and ends
 * with a member equal to the channel count. Its values are cast to int, so callers see only plain
 * indices. Prop holds one generic entry per channel, while PropNamesPerDevice holds seven rows of
 * the same length, one for each device named in the trailing comments. All tables are static and
 * built once when the type initializes, and both constructors are empty, so instances carry no
 * state.
 */
#pragma warning disable IDE1006, IDE0051, IDE0049, IDE0060, CS0169, CS0649
using System.Windows;

using GALDEVIO;


namespace LORVEVIK.CAMServiceToolWPF
{
    /// <summary>
    /// Groups the ten input-channel tables, which are read through the type name. The per-device
    /// table below has seven rows of ten entries. Where a row gives a channel a descriptive name,
    /// that name is passed in the second argument and the generic "Ix:" label moves to the third.
    /// Unnamed channels keep the same arguments as in Prop.
    /// </summary>
    public class PLCAI_Beckhoff
    {
        /// <summary>
        /// Does nothing, so creating an instance neither reads nor rebuilds the static tables,
        /// which the runtime initializes once per type.
        /// </summary>
        public PLCAI_Beckhoff()
        {
        }

        /// <summary>
        /// Numbers the input channels. Members take implicit values in declaration order, and every
        /// table entry casts its member to int, so a member's position is the index handed to
        /// IOProperty. Reordering or inserting members shifts the index that every later entry
        /// receives.
        /// </summary>
        private enum IO
        {
            /// <summary>
            /// With no explicit value, this first member is 0, and each following channel member is
            /// one more than the one above it.
            /// </summary>
            CX9020_AI_0,
            CX9020_AI_1,
            CX9020_AI_2,
            CX9020_AI_3,
            CX9020_AI_4,
            CX9020_AI_5,
            CX9020_AI_6,
            CX9020_AI_7,
            CX9020_AI_8,
            CX9020_AI_9,
            /// <summary>
            /// Follows the ten channel members, so its value is 10: the number of channels, and the
            /// length of Prop and of each per-device row.
            /// </summary>
            CX9020_AI_END,
            /// <summary>
            /// Has the same value, 10, as the member above. C# allows two enum names for one value,
            /// and none of the tables here uses either name.
            /// </summary>
            MarkerEnd = CX9020_AI_END
        }

        /// <summary>
        /// Generic table listed in enum order, so Prop[i] carries index i and the label "I"
        /// followed by i+1 and a colon; for example, index 4 is labeled "I5:". In the composite
        /// format "{0:0.00} %", only 0.00 is the numeric format and " %" is literal text after the
        /// brace. So 12.3456 displays as "12.35 %" and 7 as "7.00 %". Moving the percent sign
        /// inside the braces would make it a percent specifier that multiplies the value by 100.
        /// Readonly only stops the field from being reassigned; the array elements themselves can
        /// still be replaced.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[]
        {
            new IOProperty((int)IO.CX9020_AI_0, "I1:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_1, "I2:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_5, "I6:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_6, "I7:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_7, "I8:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_8, "I9:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AI_9, "I10:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
        };

        //Explicit naming per device
        public static readonly IOProperty[][] PropNamesPerDevice = new IOProperty[][]{
            new IOProperty[] { // EoLServer.Tailstock
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "Tailstock force", "I5:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "I6:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "I7:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "I8:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "I9:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "I10:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.GenStatorHousing
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "Cooling water outlet", "I6:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "Cooling water outlet pressure", "I7:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "Cooling water setpoint temp", "I8:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "I9:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "I10:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.GenRotorHousing
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "Cooling water outlet", "I6:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "Cooling water outlet pressure", "I7:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "Cooling water setpoint temp", "I8:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "Cooling water flow", "I9:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "Cooling water return temp:", "I10", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.BareShell
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "Cooling water outlet", "I6:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "Cooling water outlet pressure", "I7:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "Cooling water setpoint temp", "I8:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "Cooling water flow", "I9:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "Cooling water return temp:", "I10", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.Elevator
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "I6:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "I7:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "I8:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "I9:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "I10:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.Conveyor
                new IOProperty((int)IO.CX9020_AI_0, "Ambient humidity", "I1:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "Ambient temperature", "I2:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "I6:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "I7:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "I8:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "I9:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "I10:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.CommonHardware
                new IOProperty((int)IO.CX9020_AI_0, "I1:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_1, "I2:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_2, "I3:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_3, "I4:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_4, "I5:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_5, "Cooling water outlet", "I6:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_6, "Cooling water outlet pressure", "I7:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_7, "Cooling water setpoint temp", "I8:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_8, "Cooling water flow", "I9:", null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AI_9, "Cooling water return temp:", "I10", null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
        };
    }

    /// <summary>
    /// Same layout as the input class, but for two output channels. All its members are static and
    /// read through the type name.
    /// </summary>
    public class PLCAO_Beckhoff
    {
        /// <summary>
        /// Empty; the static output tables do not depend on any instance being created.
        /// </summary>
        public PLCAO_Beckhoff()
        {
        }

        /// <summary>
        /// Numbers the two output channels from zero in declaration order. Each output table entry
        /// casts one of these members to int to get its channel index.
        /// </summary>
        private enum IO
        {
            /// <summary>
            /// Implicitly 0, so it is the index used by the first entry of Prop and of each
            /// per-device row.
            /// </summary>
            CX9020_AO_0,
            /// <summary>
            /// Implicitly 1, the second and last output channel.
            /// </summary>
            CX9020_AO_1,
            /// <summary>
            /// Placed after the two outputs, so its value is 2, matching the output channel count
            /// and the length of every output table. The name is used as written.
            /// </summary>
            CX9020_AI_END,
            /// <summary>
            /// Alias with the same value, 2, as the member above; none of the output tables reads
            /// either name.
            /// </summary>
            MarkerEnd = CX9020_AI_END
        }
        /// <summary>
        /// Two entries in enum order, so Prop[0] has index 0 and Prop[1] has index 1. They use the
        /// same double value type and "{0:0.00} %" format as the inputs, and pass null in the third
        /// argument as the generic input entries do.
        /// </summary>
        public static readonly IOProperty[] Prop = new IOProperty[]
        {
            new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
        };

        /// <summary>
        /// Seven rows of two entries, reached only by position, so inserting or reordering a row
        /// shifts every row after it. The first six rows match Prop exactly. The last row labels
        /// index 0 "Reserved:" as well. Unlike the named input rows, every entry here passes null
        /// as its third argument and keeps its label in the second.
        /// </summary>
        public static readonly IOProperty[][] PropNamesPerDevice = new IOProperty[][]{
            new IOProperty[] { // EoLServer.Tailstock
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.GenStatorHousing
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.GenRotorHousing
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.BareShell
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.Elevator
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] { // EoLServer.Conveyor
                new IOProperty((int)IO.CX9020_AO_0, "DistanceToSurface:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
            new IOProperty[] {// EoLServer.CommonHardware  
                new IOProperty((int)IO.CX9020_AO_0, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
                new IOProperty((int)IO.CX9020_AO_1, "Reserved:", null, null, true, EValueType.Type_Double, "{0:0.00} %", null),
            },
        };
    }
}
