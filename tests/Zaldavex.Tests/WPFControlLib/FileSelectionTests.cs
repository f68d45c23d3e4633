using System;
using System.Collections.Generic;
using System.Linq;
using GALDEVIO.Zaldavex.WPFControlLib;
using Xunit;

namespace Zaldavex.Tests.WPFControlLib
{
	public class FileSelectionTests
	{
		// Thumbnails of the file selection. SPAFileInfo loads a picture in the background only for the
		// file types SupportedOverviews accepts; all others get the shell icon at once.
		[Fact]
		public void SupportedOverviews_TakesOnlyListedTypes_InAnyCase()
		{
			Assert.True(FileSelectionHelpers.SupportedOverviews(@"C:\Jobs\plate.PDF"));
			Assert.True(FileSelectionHelpers.SupportedOverviews("/jobs/logo.Tif"));
			Assert.True(FileSelectionHelpers.SupportedOverviews("sep.lyr"));
			Assert.False(FileSelectionHelpers.SupportedOverviews("notes.txt"));
			Assert.False(FileSelectionHelpers.SupportedOverviews("README"));
			// A null name throws (GetExtension gives null, which is then lower-cased).
			Assert.Throws<NullReferenceException>(() => FileSelectionHelpers.SupportedOverviews(null));
		}

		// The mesh choice (WPFMeshList) sorts the preset meshes read from the settings by value
		// before it adds the "Edit Values..." entry.
		[Fact]
		public void MeshComboItems_SortByValue_NullFirst()
		{
			List<MeshComboItem> items = new List<MeshComboItem>
			{
				new MeshComboItem { Value = 120, DisplayName = "120" },
				new MeshComboItem { Value = 60, DisplayName = "60" },
				new MeshComboItem { Value = 80, DisplayName = "80" },
			};
			items.Sort();
			Assert.Equal(new[] { 60, 80, 120 }, items.Select(i => i.Value));
			Assert.Equal(1, items[0].CompareTo(null));
		}
	}
}
