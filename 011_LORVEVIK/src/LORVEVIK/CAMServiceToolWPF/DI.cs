/*
 * Describes a machine's digital inputs as fixed lookup tables. The IO enum numbers 56 signals from
 * 0 to 55, Prop holds one IOProperty per signal in the same order, and PropNamesPerDevice holds
 * seven more 56-entry rows that label the same signals differently. Each IOProperty gets a number,
 * up to two texts, a null, true and EValueType.Type_Bool. That number is separate from the enum
 * ordinal: IO.IA2 is ordinal 0 but carries number 6. Position is what ties the enum, Prop and
 * every row together, so a change to one must be made at the same position in all of them.
 */
namespace LORVEVIK.CAMServiceToolWPF
{
	/// <summary>
	/// Declares only a nested enum and two static readonly arrays, so no instance state exists.
	/// Both arrays are built in the static initializer when the type is first initialized, which
	/// constructs 448 IOProperty objects: 56 in Prop plus 7 rows of 56.
	/// </summary>
	public class DI
	{
		/// <summary>
		/// Members 0 to 55 name the signals in table order, MarkerEnd closes that range, and four
		/// more members reuse existing values as range bounds. The order follows the tables rather
		/// than the digits in the names: IA25, IA27, IA26 and IA28 sit at 17 to 20 in that order,
		/// and each H member follows its visible partner.
		/// </summary>
		public enum IO
		{
			/// <summary>
			/// Ordinal 0 selects Prop[0], whose number is 6 and label X2.1. Rows two to seven of
			/// PropNamesPerDevice name it "Laser PWS", while the first row shows only "X2.1".
			/// Because 0 is also default(IO), an unset IO variable reads as IA2.
			/// </summary>
			IA2 = 0,
			/// <summary>
			/// Position 1 carries number 5 at X2.2. It is "AOM PWS" in the second and fourth rows
			/// and "Peltier cooling PWS" in the fifth, and it shows only the bare label in the
			/// other rows.
			/// </summary>
			IA4 = 1,
			/// <summary>
			/// Position 2 carries number 4 at X1.3. No row gives it a name, so every row shows
			/// "X1.3", while Prop shows "IA5".
			/// </summary>
			IA5 = 2,
			/// <summary>
			/// The digits in the names jump from 5 to 9, but the ordinal only steps from 2 to 3;
			/// IA6 and IA8 appear later only as the combined member IA6_IA8 at 51. Position 3
			/// carries number 21 at X1.5. It is "Tailstock axle support" in the second row and "Air
			/// filter level" in the third and fourth.
			/// </summary>
			IA9 = 3,
			/// <summary>
			/// Position 4 carries number 22 at X2.5 and is "Air pressure" in rows three and four.
			/// Rows one, two and five put "Air pressure" at position 9 instead, so a search by that
			/// text lands on a different position depending on the row.
			/// </summary>
			IA10 = 4,
			/// <summary>
			/// From IA9 to IA22 the members come in X1/X2 pairs that share the pin after the dot
			/// and have consecutive numbers. For example, IA11/IA12 are 23/24 at X1.6/X2.6 and
			/// IA21/IA22 are 43/44 at X1.11/X2.11.
			/// </summary>
			IA11 = 5,
			/// <summary>
			/// Position 6 carries number 24 at X2.6 and is named "Air filter level" only in the
			/// first row. Rows three and four use that same name at position 3 instead.
			/// </summary>
			IA12 = 6,
			/// <summary>
			/// Position 7 carries number 27 at X1.7 and has no name in any row.
			/// </summary>
			IA13 = 7,
			/// <summary>
			/// Position 8 carries number 28 at X2.7 and is "24VDC OK" in every row except the
			/// first.
			/// </summary>
			IA14 = 8,
			/// <summary>
			/// Position 9 carries number 31 at X1.8 and is "Air pressure" in rows one, two and
			/// five.
			/// </summary>
			IA15 = 9,
			/// <summary>
			/// Position 10 carries number 32 at X2.8. Only the sixth row names it, as "Swivel out
			/// sensor main drive".
			/// </summary>
			IA16 = 10,
			/// <summary>
			/// Position 11 carries number 35 at X1.9 and is "Cooling water flow" in rows one to
			/// four.
			/// </summary>
			IA17 = 11,
			/// <summary>
			/// Position 12 carries number 36 at X2.9. Only the fourth row, the one commented wks,
			/// names it, as "Chiller OK (only WKS)".
			/// </summary>
			IA18 = 12,
			/// <summary>
			/// Position 13 carries number 39 at X1.10 and has no name in any row.
			/// </summary>
			IA19 = 13,
			/// <summary>
			/// Position 14 carries number 40 at X2.10 and is "AOM waterflow OK" in rows one, two
			/// and four.
			/// </summary>
			IA20 = 14,
			/// <summary>
			/// Position 15 carries number 43 at X1.11. Only the fifth row names it, as "Vacuum pump
			/// (UV unit)".
			/// </summary>
			IA21 = 15,
			/// <summary>
			/// Position 16 carries number 44 at X2.11, the highest number in the IA pairs. It is
			/// "Filter Air-Dryer-Unit" in rows one and two.
			/// </summary>
			IA22 = 16,
			/// <summary>
			/// The names run IA25, IA27, IA26, IA28, but positions 17 to 20 carry the steadily
			/// rising numbers 46, 47, 48, 49 at X1.13, X1.14, X2.13, X2.14. These four numbers are
			/// the first half of the 46..53 span bounded by DigitalIn_FirstSensorSwitch and
			/// DigitalIn_LastSensorSwitch.
			/// </summary>
			IA25 = 17, // sw home x (for head 1 (aka n-able, aka ppp))
			IA27 = 18, // sw front x (for head 1 (aka n-able, aka ppp))
			IA26 = 19, // sw home z (for head 1 (aka n-able, aka ppp))
			IA28 = 20, // sw front z (for head 1 (aka n-able, aka ppp))
			/// <summary>
			/// The IC members start at position 21. From IC2 to IC10 their numbers run 13, 14, 10,
			/// 15, 11, 16, 12, 9, with labels alternating X5 and X6. From IC11 on they form X6/X5
			/// pairs whose numbers fill the gaps between the IA pairs: IA takes 21-24, IC 25-26, IA
			/// 27-28, IC 29-30, and so on up to 44.
			/// </summary>
			IC2 = 21,
			IC4 = 22,
			/// <summary>
			/// Position 23 carries number 10 at X6.3. Only the first row names it, as "X drive
			/// ready".
			/// </summary>
			IC5 = 23,
			IC6 = 24,
			IC7 = 25,
			IC8 = 26,
			IC9 = 27,
			/// <summary>
			/// Position 28 carries number 9 at X5.5, the lowest number among the IC members.
			/// </summary>
			IC10 = 28,
			/// <summary>
			/// Position 29 carries number 25 at X6.6. Only the first row names it, as "Tension
			/// roller claws (button)".
			/// </summary>
			IC11 = 29,
			/// <summary>
			/// Position 30 carries number 26 at X5.6. Only the second row names it, as
			/// "Suction-Unit OK".
			/// </summary>
			IC12 = 30,
			IC13 = 31,
			IC14 = 32,
			IC15 = 33,
			IC16 = 34,
			/// <summary>
			/// Position 35 carries number 37 at X6.9. It is "Retainer counter" in the second row
			/// and "Retainer holes (scan sensor 1)" in the sixth.
			/// </summary>
			IC17 = 35,
			/// <summary>
			/// Position 36 carries number 38 at X5.9. It is "Retainer present" in the second row
			/// and "Retainer available (scan sensor 2)" in the sixth.
			/// </summary>
			IC18 = 36,
			/// <summary>
			/// Position 37 carries number 41 at X6.10. Only the first row names it, as "Printing
			/// form reached".
			/// </summary>
			IC19 = 37,
			IC20 = 38,
			/// <summary>
			/// Positions 39 to 46 hold four visible/H pairs. Each pair shares one number (50, 51,
			/// 52, 53) and one label (X6.11, X6.12, X5.12, X5.13), and the H entry's text ends in
			/// "hidden" in Prop and in every row. A search by number therefore meets two entries,
			/// and the visible one comes first in array order.
			/// </summary>
			IC21 = 39, // sensHomeX (for head 1 (aka n-able, aka ppp))
			IC21H = 40, // shX hidden (hidden - index num)
			IC23 = 41, // sensFrontX (for head 1 (aka n-able, aka ppp))
			IC23H = 42, // sfX high (hidden - index num)
			IC24 = 43, // sensHomeZ (for head 1 (aka n-able, aka ppp))
			IC24H = 44, // shZ high (hidden - index num)
			IC26 = 45, // sensFrontZ (for head 1 (aka n-able, aka ppp))
			IC26H = 46, // sfZ high (hidden - index num)
			/// <summary>
			/// Positions 47 to 50 carry numbers 0 to 3, with a null third argument in Prop and the
			/// same SW texts in all rows. That 0..3 number span is what DigitalIn_FirstButton and
			/// DigitalIn_LastButton bound, while ordinals 0 to 3 of this enum are IA2, IA4, IA5 and
			/// IA9.
			/// </summary>
			SW4 = 47,
			SW5 = 48,
			SW6 = 49,
			SW7 = 50,
			/// <summary>
			/// Position 51 carries number 7 under the combined label X2.3_X2.4. The first and
			/// second rows keep the text "IA6_IA8"; rows three to seven show only the combined
			/// label, with a null third argument.
			/// </summary>
			IA6_IA8 = 51,
			/// <summary>
			/// Position 52 carries number 8 under the combined label X6.1_X6.2. The rows split the
			/// same way as for IA6_IA8: the first two keep "IC1_IC3" and the rest show only the
			/// label.
			/// </summary>
			IC1_IC3 = 52,
			/// <summary>
			/// Positions 53 to 55 carry numbers 18, 19 and 20. The Prop text adds a dot that the
			/// member name lacks ("CO3.7" for CO37), so the text does not equal the enum name. Rows
			/// one and two keep the CO text, while rows three to seven show only X1.20, X1.21 or
			/// X3.17.
			/// </summary>
			CO37 = 53,
			CO39 = 54,
			/// <summary>
			/// The last real member, at position 55, carries number 20 at X3.17, the only X3 label
			/// in any table.
			/// </summary>
			CO311 = 55,

			/// <summary>
			/// Equals the count of real members 0 to 55 and the length of Prop and of each
			/// PropNamesPerDevice row, so 0 to MarkerEnd - 1 covers every position once. Adding a
			/// signal means raising this value and inserting a matching entry at the same position
			/// in all eight tables; any member declared after it that needs a fresh value must be
			/// numbered explicitly.
			/// </summary>
			MarkerEnd = 56,

			/// <summary>
			/// These bound members reuse values already taken, so IO.DigitalIn_FirstSensorSwitch ==
			/// IO.IC26H is true, and which name ToString prints for 46 is not defined. The bounds
			/// 46..53 match the IOProperty numbers of SW home X through Sens front Z, at positions
			/// 17-20 and 39-46. That span covers 8 distinct numbers spread over 12 entries because
			/// of the hidden twins.
			/// </summary>
			DigitalIn_FirstSensorSwitch = 46,
			/// <summary>
			/// 53 is the number shared by Sens front Z and its hidden twin at positions 45 and 46.
			/// As an ordinal, 53 is CO37, whose own number is 18.
			/// </summary>
			DigitalIn_LastSensorSwitch = 53,

			/// <summary>
			/// The bounds 0..3 match the numbers of SW4 to SW7 at positions 47 to 50, not the
			/// ordinals of the same value, which are IA2, IA4, IA5 and IA9.
			/// </summary>
			DigitalIn_FirstButton = 0,
			/// <summary>
			/// As an ordinal, 3 is IA9 with number 21. As a table number, 3 belongs to SW7 at
			/// position 50.
			/// </summary>
			DigitalIn_LastButton = 3,
		}
		/// <summary>
		/// Master table read by position: entry i describes the member whose ordinal is i, e.g.
		/// Prop[(int)IO.IC21] is "Sens home X (IC21)" with number 50. Arguments are a number, a
		/// text repeating the member name (in brackets for the switch and sensor inputs), a label
		/// or null, then null, true and EValueType.Type_Bool, as in every entry in this file.
		/// readonly fixes only the array reference; its elements can still be replaced, and any
		/// replacement is seen by every reader.
		/// </summary>
		public static readonly IOProperty[] Prop = {
			new IOProperty(6, "IA2", "X2.1", null, true, EValueType.Type_Bool),
			new IOProperty(5, "IA4", "X2.2", null, true, EValueType.Type_Bool),
			new IOProperty(4, "IA5", "X1.3", null, true, EValueType.Type_Bool),
			new IOProperty(21, "IA9", "X1.5", null, true, EValueType.Type_Bool),
			new IOProperty(22, "IA10", "X2.5", null, true, EValueType.Type_Bool),
			new IOProperty(23, "IA11", "X1.6", null, true, EValueType.Type_Bool),
			new IOProperty(24, "IA12", "X2.6", null, true, EValueType.Type_Bool),
			new IOProperty(27, "IA13", "X1.7", null, true, EValueType.Type_Bool),
			new IOProperty(28, "IA14", "X2.7", null, true, EValueType.Type_Bool),
			new IOProperty(31, "IA15", "X1.8", null, true, EValueType.Type_Bool),
			new IOProperty(32, "IA16", "X2.8", null, true, EValueType.Type_Bool),
			new IOProperty(35, "IA17", "X1.9", null, true, EValueType.Type_Bool),
			new IOProperty(36, "IA18", "X2.9", null, true, EValueType.Type_Bool),
			new IOProperty(39, "IA19", "X1.10", null, true, EValueType.Type_Bool),
			new IOProperty(40, "IA20", "X2.10", null, true, EValueType.Type_Bool),
			new IOProperty(43, "IA21", "X1.11", null, true, EValueType.Type_Bool),
			new IOProperty(44, "IA22", "X2.11", null, true, EValueType.Type_Bool),
			new IOProperty(46, "SW home X (IA25)", "X1.13", null, true, EValueType.Type_Bool),
			new IOProperty(47, "SW front X (IA27)", "X1.14", null, true, EValueType.Type_Bool),
			new IOProperty(48, "SW home Z (IA26)", "X2.13", null, true, EValueType.Type_Bool),
			new IOProperty(49, "SW front Z (IA28)", "X2.14", null, true, EValueType.Type_Bool),
			new IOProperty(13, "IC2", "X5.1", null, true, EValueType.Type_Bool),
			new IOProperty(14, "IC4", "X5.2", null, true, EValueType.Type_Bool),
			new IOProperty(10, "IC5", "X6.3", null, true, EValueType.Type_Bool),
			new IOProperty(15, "IC6", "X5.3", null, true, EValueType.Type_Bool),
			new IOProperty(11, "IC7", "X6.4", null, true, EValueType.Type_Bool),
			new IOProperty(16, "IC8", "X5.4", null, true, EValueType.Type_Bool),
			new IOProperty(12, "IC9", "X6.5", null, true, EValueType.Type_Bool),
			new IOProperty(9, "IC10", "X5.5", null, true, EValueType.Type_Bool),
			new IOProperty(25, "IC11", "X6.6", null, true, EValueType.Type_Bool),
			new IOProperty(26, "IC12", "X5.6", null, true, EValueType.Type_Bool),
			new IOProperty(29, "IC13", "X6.7", null, true, EValueType.Type_Bool),
			new IOProperty(30, "IC14", "X5.7", null, true, EValueType.Type_Bool),
			new IOProperty(33, "IC15", "X6.8", null, true, EValueType.Type_Bool),
			new IOProperty(34, "IC16", "X5.8", null, true, EValueType.Type_Bool),
			new IOProperty(37, "IC17", "X6.9", null, true, EValueType.Type_Bool),
			new IOProperty(38, "IC18", "X5.9", null, true, EValueType.Type_Bool),
			new IOProperty(41, "IC19", "X6.10", null, true, EValueType.Type_Bool),
			new IOProperty(42, "IC20", "X5.10", null, true, EValueType.Type_Bool),
			new IOProperty(50, "Sens home X (IC21)", "X6.11", null, true, EValueType.Type_Bool),
			new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
			new IOProperty(51, "Sens front X (IC23)", "X6.12", null, true, EValueType.Type_Bool),
			new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
			new IOProperty(52, "Sens home Z (IC24)", "X5.12", null, true, EValueType.Type_Bool),
			new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
			new IOProperty(53, "Sens front Z (IC26)", "X5.13", null, true, EValueType.Type_Bool),
			new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
			new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
			new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
			new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
			new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
			new IOProperty(7, "IA6_IA8", "X2.3_X2.4", null, true, EValueType.Type_Bool),
			new IOProperty(8, "IC1_IC3", "X6.1_X6.2", null, true, EValueType.Type_Bool),

			new IOProperty(18, "CO3.7", "X1.20", null, true, EValueType.Type_Bool),
			new IOProperty(19, "CO3.9", "X1.21", null, true, EValueType.Type_Bool),
			new IOProperty(20, "CO3.11", "X3.17", null, true, EValueType.Type_Bool),
		};

		/// <summary>
		/// Seven rows, each with 56 entries in the same order and with the same numbers as Prop,
		/// differing only in their texts. When a row names a signal, the second argument is the
		/// name and the third the label; otherwise the label moves into the second argument and the
		/// third is null. For example, the first row has "Air filter level", "X2.6" at position 6
		/// but "X1.7", null at position 7. The row comments count from 1 (the fourth is marked
		/// wks), while array positions start at 0.
		/// </summary>
		public static readonly IOProperty[][] PropNamesPerDevice =
			{
				// 1 = n-able...
				new [] {
					new IOProperty(6, "X2.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(5, "X2.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "X1.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(22, "X2.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "Air filter level", "X2.6", null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "X2.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(31, "Air pressure", "X1.8", null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "Cooling water flow", "X1.9", null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "AOM waterflow OK", "X2.10", null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "Filter Air-Dryer-Unit", "X2.11", null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "X2.13", null, null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X drive ready", "X6.3", null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "Tension roller claws (button)", "X6.6", null, true, EValueType.Type_Bool), // For N-able: Button...
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "X6.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(38, "X5.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(41, "Printing form reached", "X6.10", null, true, EValueType.Type_Bool), // For N-able: Printing Form Ready...
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "IA6_IA8", "X2.3_X2.4", null, true, EValueType.Type_Bool),
					new IOProperty(8, "IC1_IC3", "X6.1_X6.2", null, true, EValueType.Type_Bool),


					new IOProperty(18, "CO3.7", "X1.20", null, true, EValueType.Type_Bool),
					new IOProperty(19, "CO3.9", "X1.21", null, true, EValueType.Type_Bool),
					new IOProperty(20, "CO3.11", "X3.17", null, true, EValueType.Type_Bool),
				},
				// 2 = pPc...
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "AOM PWS", "X2.2", null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "Tailstock axle support", "X1.5", null, true, EValueType.Type_Bool),
					new IOProperty(22, "X2.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "Air pressure", "X1.8", null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "Cooling water flow", "X1.9", null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "AOM waterflow OK", "X2.10", null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "Filter Air-Dryer-Unit", "X2.11", null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "Suction-Unit OK", "X5.6", null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "Retainer counter", "X6.9", null, true, EValueType.Type_Bool),
					new IOProperty(38, "Retainer present", "X5.9", null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "IA6_IA8", "X2.3_X2.4", null, true, EValueType.Type_Bool),
					new IOProperty(8, "IC1_IC3", "X6.1_X6.2", null, true, EValueType.Type_Bool),

					new IOProperty(18, "CO3.7", "X1.20", null, true, EValueType.Type_Bool),
					new IOProperty(19, "CO3.9", "X1.21", null, true, EValueType.Type_Bool),
					new IOProperty(20, "CO3.11", "X3.17", null, true, EValueType.Type_Bool),

				},
				// 3 = pPc2...
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "X2.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "Air filter level", "X1.5", null, true, EValueType.Type_Bool),
					new IOProperty(22, "Air pressure", "X2.5", null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "X1.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "Cooling water flow", "X1.9", null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "X2.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "X2.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "X6.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(38, "X5.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "X2.3_X2.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(8, "X6.1_X6.2", null, null, true, EValueType.Type_Bool),

					new IOProperty(18, "X1.20", null, null, true, EValueType.Type_Bool),
					new IOProperty(19, "X1.21", null, null, true, EValueType.Type_Bool),
					new IOProperty(20, "X3.17", null, null, true, EValueType.Type_Bool),

				},
				// wks
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "AOM PWS", "X2.2", null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "Air filter level", "X1.5", null, true, EValueType.Type_Bool),
					new IOProperty(22, "Air pressure", "X2.5", null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "X1.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "Cooling water flow", "X1.9", null, true, EValueType.Type_Bool),
					new IOProperty(36, "Chiller OK (only WKS)", "X2.9", null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "AOM waterflow OK", "X2.10", null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "X2.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "X6.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(38, "X5.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "X2.3_X2.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(8, "X6.1_X6.2", null, null, true, EValueType.Type_Bool),


					new IOProperty(18, "X1.20", null, null, true, EValueType.Type_Bool),
					new IOProperty(19, "X1.21", null, null, true, EValueType.Type_Bool),
					new IOProperty(20, "X3.17", null, null, true, EValueType.Type_Bool),
				},
				// 5 = bap...
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "Peltier cooling PWS", "X2.2", null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "X1.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(22, "X2.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "Air pressure", "X1.8", null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "X1.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "X2.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(43, "Vacuum pump (UV unit)", "X1.11", null, true, EValueType.Type_Bool),
					new IOProperty(44, "X2.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "X6.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(38, "X5.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "X2.3_X2.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(8, "X6.1_X6.2", null, null, true, EValueType.Type_Bool),

					new IOProperty(18, "X1.20", null, null, true, EValueType.Type_Bool),
					new IOProperty(19, "X1.21", null, null, true, EValueType.Type_Bool),
					new IOProperty(20, "X3.17", null, null, true, EValueType.Type_Bool),
				},
				// 6 = dap
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "X2.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "X1.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(22, "X2.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "X1.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(32, "Swivel out sensor main drive", "X2.8", null,true, EValueType.Type_Bool),
					new IOProperty(35, "X1.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "X2.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "X2.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "Retainer holes (scan sensor 1)", "X6.9", null, true, EValueType.Type_Bool),
					new IOProperty(38, "Retainer available (scan sensor 2)", "X5.9", null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "X2.3_X2.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(8, "X6.1_X6.2", null, null, true, EValueType.Type_Bool),


					new IOProperty(18, "X1.20", null, null, true, EValueType.Type_Bool),
					new IOProperty(19, "X1.21", null, null, true, EValueType.Type_Bool),
					new IOProperty(20, "X3.17", null, null, true, EValueType.Type_Bool),
				},
				// 7 - laserAom PWS
				new [] {
					new IOProperty(6, "Laser PWS", "X2.1", null, true, EValueType.Type_Bool),
					new IOProperty(5, "X2.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(4, "X1.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(21, "X1.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(22, "X2.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(23, "X1.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(24, "X2.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(27, "X1.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(28, "24VDC OK", "X2.7", null, true, EValueType.Type_Bool),
					new IOProperty(31, "X1.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(32, "X2.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(35, "X1.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(36, "X2.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(39, "X1.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(40, "X2.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(43, "X1.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(44, "X2.11", null, null, true, EValueType.Type_Bool),
					new IOProperty(46, "SW home X", "X1.13", null, true, EValueType.Type_Bool),
					new IOProperty(47, "SW front X", "X1.14", null, true, EValueType.Type_Bool),
					new IOProperty(48, "SW home Z", "X2.13", null, true, EValueType.Type_Bool),
					new IOProperty(49, "SW front Z", "X2.14", null, true, EValueType.Type_Bool),
					new IOProperty(13, "X5.1", null, null, true, EValueType.Type_Bool),
					new IOProperty(14, "X5.2", null, null, true, EValueType.Type_Bool),
					new IOProperty(10, "X6.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(15, "X5.3", null, null, true, EValueType.Type_Bool),
					new IOProperty(11, "X6.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(16, "X5.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(12, "X6.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(9, "X5.5", null, null, true, EValueType.Type_Bool),
					new IOProperty(25, "X6.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(26, "X5.6", null, null, true, EValueType.Type_Bool),
					new IOProperty(29, "X6.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(30, "X5.7", null, null, true, EValueType.Type_Bool),
					new IOProperty(33, "X6.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(34, "X5.8", null, null, true, EValueType.Type_Bool),
					new IOProperty(37, "X6.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(38, "X5.9", null, null, true, EValueType.Type_Bool),
					new IOProperty(41, "X6.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(42, "X5.10", null, null, true, EValueType.Type_Bool),
					new IOProperty(50, "Sens home X", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(50, "ShX hidden", "X6.11", null, true, EValueType.Type_Bool),
					new IOProperty(51, "Sens front X", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(51, "SfX hidden", "X6.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "Sens home Z", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(52, "ShZ hidden", "X5.12", null, true, EValueType.Type_Bool),
					new IOProperty(53, "Sens front Z", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(53, "SfZ hidden", "X5.13", null, true, EValueType.Type_Bool),
					new IOProperty(0, "SW4", null, null, true, EValueType.Type_Bool),
					new IOProperty(1, "SW5", null, null, true, EValueType.Type_Bool),
					new IOProperty(2, "SW6", null, null, true, EValueType.Type_Bool),
					new IOProperty(3, "SW7", null, null, true, EValueType.Type_Bool),
					new IOProperty(7, "X2.3_X2.4", null, null, true, EValueType.Type_Bool),
					new IOProperty(8, "X6.1_X6.2", null, null, true, EValueType.Type_Bool),

					new IOProperty(18, "X1.20", null, null, true, EValueType.Type_Bool),
					new IOProperty(19, "X1.21", null, null, true, EValueType.Type_Bool),
					new IOProperty(20, "X3.17", null, null, true, EValueType.Type_Bool),
				}
			};
	}
}
