using System;
using System.Collections.Generic;
using System.Linq;
using GALDEVIO.Zaldavex.WPFControlLib;
using Xunit;

namespace Zaldavex.Tests.WPFControlLib
{
	public class FileSelectionTests
	{
		// Job: thumbnails of the file selection. SPAFileInfo loads a picture in the background only for the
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

		// Job: the file type filters of the open/save dialogs. Callers pass "Text|*.a;*.b||" entries or
		// bare extensions; FilterArray holds the extensions that DirectoryRecord matches and that
		// SelectFileDialog.SelectedFileAndExtension and the save page append ([0]) to a name without one.
		[Fact]
		public void FilterExtensions_FromPatternPart_CatchAllAddsNothing()
		{
			Assert.Equal(new[] { ".crt", ".pfx", ".p12" }, FileSelectionHelpers.GetFilterExtensions("Certificate files (*.crt; *.pfx; *.p12)|*.crt;*.pfx; *.p12||"));
			Assert.Equal("Certificate files (*.crt; *.pfx; *.p12)", FileSelectionHelpers.GetFilterText("Certificate files (*.crt; *.pfx; *.p12)|*.crt;*.pfx; *.p12||"));
			Assert.Equal(new[] { ".db" }, FileSelectionHelpers.GetFilterExtensions(".db"));
			Assert.Equal(new[] { "" }, FileSelectionHelpers.GetFilterExtensions("All files (*.*)|*.*"));
			Assert.Equal(new[] { "" }, FileSelectionHelpers.GetFilterExtensions(".*"));
		}

		// Job: the mesh choice (WPFMeshList) sorts the preset meshes read from the settings by value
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
