using System.Runtime.InteropServices;

namespace DeviceCtrlSvrLib
{
	#region BoardRevisionIDs - Revision ID - Enumeration

	/***************************************************
	This enumeration defines revision supported BRD revisions
	(currently only relevant for EPOCA on MBU platform)
	***************************************************/
	public enum _EBoardRevisionID : int {
		/// <summary>
		/// Numeric values must match the device control server's, since only the number crosses the
		/// interop boundary. MarkerBegin and MarkerEnd bracket the valid range.
		/// </summary>
		BoardRevisionID_MarkerBegin =                   0,                                                   /**<MarkerBegin used as a placeholder and will always have value 0*/
		/// <summary>
		/// 0 is both the begin marker and the invalid ID, so a zeroed structure reads as Undefined.
		/// </summary>
		BoardRevisionID_Undefined = BoardRevisionID_MarkerBegin,                                             /**<invalid BRD revision ID*/
		/// <summary>
		/// Valid revisions run without gaps from 1 to 22. A new revision goes after 2Z and moves
		/// MarkerEnd up by one.
		/// </summary>
		BoardRevisionID_2E =                            1,                                                   /**<Revision 2E BRD*/
		BoardRevisionID_2F =                            2,                                                   /**<Revision 2F BRD*/
		BoardRevisionID_2G =                            3,                                                   /**<Revision 2G BRD*/
		BoardRevisionID_2H =                            4,                                                   /**<Revision 2H BRD*/
		BoardRevisionID_2I =                            5,                                                   /**<Revision 2I BRD*/
		BoardRevisionID_2J =                            6,                                                   /**<Revision 2J BRD*/
		BoardRevisionID_2K =                            7,                                                   /**<Revision 2K BRD*/
		BoardRevisionID_2L =                            8,                                                   /**<Revision 2L BRD*/
		BoardRevisionID_2M =                            9,                                                   /**<Revision 2M BRD*/
		BoardRevisionID_2N =                           10,                                                   /**<Revision 2N BRD*/
		BoardRevisionID_2O =                           11,                                                   /**<Revision 2O BRD*/
		BoardRevisionID_2P =                           12,                                                   /**<Revision 2P BRD*/
		BoardRevisionID_2Q =                           13,                                                   /**<Revision 2Q BRD*/
		BoardRevisionID_2R =                           14,                                                   /**<Revision 2R BRD*/
		BoardRevisionID_2S =                           15,                                                   /**<Revision 2S BRD*/
		BoardRevisionID_2T =                           16,                                                   /**<Revision 2T BRD*/
		BoardRevisionID_2U =                           17,                                                   /**<Revision 2U BRD*/
		BoardRevisionID_2V =                           18,                                                   /**<Revision 2V BRD*/
		BoardRevisionID_2W =                           19,                                                   /**<Revision 2W BRD*/
		BoardRevisionID_2X =                           20,                                                   /**<Revision 2X BRD*/
		BoardRevisionID_2Y =                           21,                                                   /**<Revision 2Y BRD*/
		BoardRevisionID_2Z =                           22,                                                   /**<Revision 2Z BRD*/
		/// <summary>
		/// One past the last valid value, so a value is valid only if MarkerBegin &lt; value &lt;
		/// MarkerEnd.
		/// </summary>
		BoardRevisionID_MarkerEnd =                    23,                                                   /**<MarkerEnd: used to check consistency of valid values. value = end_of_enumeration */
	}

	#endregion
}
