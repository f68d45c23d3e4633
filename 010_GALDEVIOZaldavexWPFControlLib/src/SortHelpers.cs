using System;
using System.Collections.Generic;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
	/// <summary>
	/// Directories sort before files. Two directories, or any pair where either side has no
	/// FileInfo (network drives), compare only by the displayed Name, with no further tie-break.
	/// </summary>
	public class SortName : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi1.Name.CompareTo(fi2.Name);
			
			if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 < fi2
				return -1;
            if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi1.Name.CompareTo(fi2.Name);
			// This compares the full FileInfo names. Two files whose Name shows the same first 120
			// characters still sort by their complete names.
			return fi1.m_FI.Name.CompareTo(fi2.m_FI.Name);
        }
	}

	/// <summary>
	/// Mirrors SortName, and the grouping is reversed too: files come before directories here.
	/// </summary>
	public class ReverseSortName : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi2.Name.CompareTo(fi1.Name);
			
			if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 < fi2
				return -1;
            if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi2.Name.CompareTo(fi1.Name);
			return fi2.m_FI.Name.CompareTo(fi1.m_FI.Name);
        }
	}

	/// <summary>
	/// Directories sort by their own write time. Files sort by write time, and equal timestamps
	/// fall back to Name so they keep a fixed order.
	/// </summary>
	public class SortDate : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi1.m_DI.LastWriteTime.CompareTo(fi2.m_DI.LastWriteTime);
			
			if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 < fi2
				return -1;
            if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi1.Name.CompareTo(fi2.Name);
			int iCompResult = fi1.m_FI.LastWriteTime.CompareTo(fi2.m_FI.LastWriteTime);
			if (iCompResult == 0)
	            return fi1.Name.CompareTo(fi2.Name);
			return iCompResult;
        }
	}

	/// <summary>
	/// Dates and name ties run in reverse, and files come before directories.
	/// </summary>
	public class ReverseSortDate : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi2.m_DI.LastWriteTime.CompareTo(fi1.m_DI.LastWriteTime);
			
			if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 < fi2
				return -1;
            if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi2.Name.CompareTo(fi1.Name);
			int iCompResult = fi2.m_FI.LastWriteTime.CompareTo(fi1.m_FI.LastWriteTime);
			if (iCompResult == 0)
	            return fi2.Name.CompareTo(fi1.Name);
			return iCompResult;
        }
	}

	/// <summary>
	/// Every directory gets the same Type text, so directories sort by name only. Files sort by
	/// Type, such as "TXT " plus the file text, and then by Name.
	/// </summary>
	public class SortType : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi1.Name.CompareTo(fi2.Name);
			
			if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 < fi2
				return -1;
            if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi1.Name.CompareTo(fi2.Name);
			int iCompResult = fi1.Type.CompareTo(fi2.Type);
			if (iCompResult == 0)
	            return fi1.Name.CompareTo(fi2.Name);
			return iCompResult;
        }
	}

	public class ReverseSortType : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi2.Name.CompareTo(fi1.Name);
			
			if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 < fi2
				return -1;
            if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 > fi2
				return 1;

			// now they are both files
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi2.Name.CompareTo(fi1.Name);
			int iCompResult = fi2.Type.CompareTo(fi1.Type);
			if (iCompResult == 0)
	            return fi2.Name.CompareTo(fi1.Name);
			return iCompResult;
        }
	}

	/// <summary>
	/// Directories sort before files, by Name. Whenever either side is a network drive, the
	/// pair compares by Name.
	/// </summary>
	public class SortSize : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi1.Name.CompareTo(fi2.Name);
			if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 < fi2
				return -1;
            if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 > fi2
				return 1;
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi1.Name.CompareTo(fi2.Name);
			// This compares raw byte counts. A 1,000-byte file sorts before a 1,024-byte one, even
			// though Size shows both as "1 KB".
			int iCompResult = fi1.SizeBytes.CompareTo(fi2.SizeBytes);
			if (iCompResult == 0)
	            return fi1.Name.CompareTo(fi2.Name);
			return iCompResult;
        }
	}

	public class ReverseSortSize : System.Collections.IComparer  
	{
		public int Compare(object x, object y)  
		{
			SPAFileInfo fi1 = (SPAFileInfo)x;
			SPAFileInfo fi2 = (SPAFileInfo)y;

            if (fi1.m_DI != null && fi2.m_DI != null)
	            return fi2.Name.CompareTo(fi1.Name);
			if (fi2.m_DI != null)	        // fi2 is a directory, but not fi1 => fi1 < fi2
				return -1;
            if (fi1.m_DI != null)	        // fi1 is a directory, but not fi2 => fi1 > fi2
				return 1;
			if (fi1.m_FI == null || fi2.m_FI == null)
	            return fi2.Name.CompareTo(fi1.Name);
			int iCompResult = fi2.SizeBytes.CompareTo(fi1.SizeBytes);
			if (iCompResult == 0)
	            return fi2.Name.CompareTo(fi1.Name);
			return iCompResult;
        }
	}
}
