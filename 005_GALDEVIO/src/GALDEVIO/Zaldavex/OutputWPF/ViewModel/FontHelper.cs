/*
 * Opens a WPF font selector dialog preloaded from a Win32-style logical font structure. When the
 * user confirms, it writes the choice back into that same structure. The face name is decoded from
 * UTF-16 units, and any trailing style word is stripped so the dialog can show it as a style
 * instead. On confirmation, the chosen family and size are also stored as the default text font in
 * the registry-backed settings. When written back, the face name is rebuilt from the family plus
 * any leftover style words such as stretch names. GetDisplayName, GetRelatedness, TrimSuffix and
 * IsPrefixOf pick the face name that best matches the current UI language.
 */
using System;
using System.Drawing.Text;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.Resources;
using GALDEVIO.Zaldavex.WPFControlLib;
using CAMInterOpLib;
using RegistryModuleLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public static class FontHelper
    {
        public static int s_boTest = 2;
        /// <summary>
        /// Style words dropped from a face name before it is appended to the family name. The
        /// literal "Demibold" sits alongside the localized bold, italic and regular words.
        /// </summary>
        static string[] astrExcludeFontFaceNames = { "Demibold", Strings.Font_Bold, Strings.Font_Italic, Strings.Font_Regular };

        /// <summary>
        /// Returns true and overwrites u_LogFont only when the dialog is confirmed. On cancel or
        /// close it returns false and leaves the structure untouched.
        /// </summary>
        public static bool OpenAndSelectFont(ref _StructLogFont u_LogFont)
        {
            FontSelectorDialog dlg = new FontSelectorDialog(true, true);

            string strFaceName, strRawName;
            // lfFaceName holds 2-byte units, so the byte buffer is twice its length. The decoded
            // text is cut at the first null character.
            byte[] arrayBytes = new byte[u_LogFont.lfFaceName.Length * 2];
            Buffer.BlockCopy(u_LogFont.lfFaceName, 0, arrayBytes, 0, arrayBytes.Length);
            strRawName = System.Text.Encoding.Unicode.GetString(arrayBytes);
            int iNullCharIndex = strRawName.IndexOf('\0');
            strFaceName = iNullCharIndex != -1 ? strRawName.Substring(0, iNullCharIndex) : strRawName;

            Typeface face = new Typeface(strFaceName);

            // Manche Schriftartennamen haben einen Zusatz, z.B. Zx,Bold (FontFace), das wollen wir entfernen, denn dieser Zusatz wird im FontBrowser Dialog sowieso als Style geführt.
            if (face.FaceNames != null && face.FaceNames.Count == 1)
            {
                string strEnDisplayFaceName = GetDisplayName(face.FaceNames); // Im allgemeinen haben die gewünschten Schriftarten nur einen FaceName.
                int iIdx = strFaceName.IndexOf(" " + strEnDisplayFaceName); // Hat der Zusatz ein Leerzeichen davor, dann schneiden wir diesen weg.
                // Strips the suffix only when it is the very end of the name. Example: "Family
                // Bold" with display face name "Bold" gives an index of 6, and 11 - 4 - 1 = 6, so
                // the name becomes "Family".
                if (iIdx != -1 && iIdx == strFaceName.Length - strEnDisplayFaceName.Length - 1)
                    strFaceName = strFaceName.Remove(iIdx, strFaceName.Length - iIdx); // Entfernen des Zusatzes aus einem fiktiven Schriftarten FaceNamen.
            }

            // (1.) Map current Windows font to PELRIZO selector font converter
            dlg.SelectedFontWeight = u_LogFont.lfWeight == 0 ? FontWeights.Normal : FontWeight.FromOpenTypeWeight(u_LogFont.lfWeight);
            // Any non-zero lfItalic counts as italic. lfHeight may be negative, so its absolute
            // value is used as the size.
            dlg.SelectedFontStyle = (u_LogFont.lfItalic != 0) ? FontStyles.Italic : FontStyles.Normal;
            dlg.SelectedFontSize = Math.Abs(u_LogFont.lfHeight);
            // The Narrow test runs on the undecoded raw name rather than the trimmed face name.
            dlg.SelectedFontStretch = (strRawName.IndexOf("Narrow") != -1) ? FontStretches.Condensed : FontStretches.Normal;

            // The collection is frozen before it is handed to the dialog.
            TextDecorationCollection tdc = new TextDecorationCollection();
            if (u_LogFont.lfUnderline != 0) tdc.Add(TextDecorations.Underline[0]);
            if (u_LogFont.lfStrikeOut != 0) tdc.Add(TextDecorations.Strikethrough[0]);
            tdc.Freeze();
            dlg.SelectedTextDecorations = tdc;

            bool boExistFontFamily = false;
            // The family is preselected only if an installed family has exactly this name.
            // Otherwise the dialog starts with no family selected.
            System.Drawing.Text.InstalledFontCollection installedFontCollection = new System.Drawing.Text.InstalledFontCollection();
            // Get the array of FontFamily objects.
            System.Drawing.FontFamily[] fontFamilies = installedFontCollection.Families;
            foreach (System.Drawing.FontFamily fontfamilie in fontFamilies)
            {
                if (fontfamilie.Name == strFaceName)
                {
                    boExistFontFamily = true;
                    break;
                }
            }
            if (!boExistFontFamily)
                dlg.SelectNoFontFamily();
            else
                dlg.SelectedFontFamily = new FontFamily(strFaceName);

            // (2.) Run dialog
            bool? boResult = dlg.ShowDialog();

            // ShowDialog returns null or false when the dialog is cancelled or closed, and both go
            // to the false branch.
            if (boResult.HasValue && boResult.Value)
            {
                int iFontSize = dlg.GetSelectedPointSize();
                string strFontFamilySource = dlg.SelectedFontFamily.Source;
                if (!String.IsNullOrEmpty(strFontFamilySource))
                {
                    // The settings COM object is released in the finally block, so it is freed
                    // even if the cast or the settings call throws.
                    IGeneralSettings pGeneralSettings = null;
                    try
                    {
                        ArionGlobals.DllGetArionRegistry(ref pGeneralSettings);
                        (pGeneralSettings as ICAMSettings).SetDefaultTextFontAndSize(strFontFamilySource, iFontSize);
                    }
                    finally
                    {
                        if (pGeneralSettings != null)
                            System.Runtime.InteropServices.Marshal.ReleaseComObject(pGeneralSettings);
                    }
                }

                FontFamily selectedFontFamily = dlg.SelectedFontFamily;
                FontStyle selectedFontStyle = dlg.SelectedFontStyle;
                FontStretch selectedFontStretch = dlg.SelectedFontStretch;
                FontWeight selectedFontWeight = dlg.SelectedFontWeight;
                TextDecorationCollection selectedTextDecorations = dlg.SelectedTextDecorations;
                double selectedFontSize = dlg.SelectedFontSize;

                Typeface mapFonts = new Typeface(dlg.SelectedFontFamily, dlg.SelectedFontStyle, dlg.SelectedFontWeight, dlg.SelectedFontStretch);

                // (3.) Map PELRIZO selector font converter to windows font
                u_LogFont.lfHeight = -(int)selectedFontSize;
                // lfHeight is written as a negative value, which in a logical font means character
                // height rather than cell height.
                u_LogFont.lfItalic = Convert.ToByte(selectedFontStyle == FontStyles.Italic);
                // The face-name buffer is cleared first, so a shorter new name leaves no
                // characters from the previous one.
                Array.Clear(u_LogFont.lfFaceName, 0, u_LogFont.lfFaceName.Length);
                String strLogFontFaceName = selectedFontFamily.Source;

                if (mapFonts.FaceNames != null && mapFonts.FaceNames.Count == 1)
                {
                    int iIndex = -1;
                    string strEnDisplayFaceName = GetDisplayName(mapFonts.FaceNames);

                    // Wir prüfen, ob der FaceName aus unserer Ausschliessliste besteht, dann ersetzen wir das mit nichts,
                    // das geschieht deshalb, weil z.B. "Narrow Demibold" benannt wird, mit der Ausschlussliste (inkl. dem Leerzeichen dazwischen)
                    // entfernen wir nur "Narrow" und eben alle Sonderstyles. Übrig bleibt dann halt nur noch Narrow übrig,
                    // das erscheint dann als eigene Font, dass dann auch korrekt dargestellt wird.
                    // (siehe Microsoft documentation Windows font properties, immer größerer pixelbereich: normal, condensed und expanded)

                    string[] astrFaceNameWords = strEnDisplayFaceName.Split(' ');
                    // Blanks every word found in the exclusion list. Example: "Narrow Demibold"
                    // becomes "Narrow" and "".
                    for (int iCounter = 0; iCounter < astrFaceNameWords.Length; ++iCounter)
                    {
                        foreach (string strExcludeFaceName in astrExcludeFontFaceNames)
                        {
                            if (strExcludeFaceName == astrFaceNameWords[iCounter])
                                astrFaceNameWords[iCounter] = String.Empty;
                        }
                    }
                    // Rejoins the remaining words with single spaces, so blanked words leave no
                    // double spaces behind.
                    strEnDisplayFaceName = String.Empty;
                    for (int iCounter = 0; iCounter < astrFaceNameWords.Length; ++iCounter)
                    {
                        if (!String.IsNullOrEmpty(astrFaceNameWords[iCounter]))
                        {
                            if (!String.IsNullOrEmpty(strEnDisplayFaceName))
                                strEnDisplayFaceName += " ";
                            strEnDisplayFaceName += astrFaceNameWords[iCounter];
                        }
                    }

                    if (!String.IsNullOrEmpty(strEnDisplayFaceName))
                    {
                        // The leftover words are inserted before any embedded null, or at the end.
                        // For example, family "Family" with leftover "Narrow" becomes "Family
                        // Narrow".
                        iIndex = strLogFontFaceName.IndexOf('\0');
                        strLogFontFaceName = strLogFontFaceName.Insert(iIndex == -1 ? strLogFontFaceName.Length : iIndex, " " + strEnDisplayFaceName);
                    }
                }

                // Copies at most lfFaceName.Length characters, so a longer name is truncated.
                Array.Copy(strLogFontFaceName.Select(c => (ushort)c).ToArray(), u_LogFont.lfFaceName, Math.Min(strLogFontFaceName.Length, u_LogFont.lfFaceName.Length));
                // Charset, precision, pitch, quality and width are always reset to fixed defaults,
                // whatever the structure held before.
                u_LogFont.lfWeight = selectedFontWeight.ToOpenTypeWeight();
                u_LogFont.lfCharSet = (byte)FontCharSet.DEFAULT_CHARSET;
                u_LogFont.lfClipPrecision = (byte)FontClipPrecision.CLIP_DFA_DISABLE;
                u_LogFont.lfOutPrecision = (byte)FontOutputPrecision.OUT_DEFAULT_PRECIS;
                u_LogFont.lfPitchAndFamily = (byte)(FontPitch.DEFAULT_PITCH | FontPitchFamily.FF_DONTCARE);
                u_LogFont.lfQuality = (byte)FontQuality.CLEARTYPE_QUALITY;
                u_LogFont.lfWidth = 0;

                // Both flags are cleared before the loop, so only decorations still selected in
                // the dialog are set again. Baseline and any other location leave both flags at 0.
                u_LogFont.lfStrikeOut = 0;
                u_LogFont.lfUnderline = 0;
                foreach (TextDecoration decorations in selectedTextDecorations)
                {
                    switch (decorations.Location)
                    {
                        case TextDecorationLocation.Underline: u_LogFont.lfUnderline = 1; break;
                        case TextDecorationLocation.Strikethrough: u_LogFont.lfStrikeOut = 1; break;
                        case TextDecorationLocation.Baseline: break;
                    }
                }

                return true;
            }
            return false;
        }




        /// <summary>
        /// Liefert den aktuellen Cultur-abhängigen Display-Namen des als Argument übergebenen Font-Name-Wörterbuch-Containers.
        /// </summary>
        static string GetDisplayName(LanguageSpecificStringDictionary nameDictionary)
        {
            // An exact match for the current UI language wins immediately. Otherwise the entry
            // with the highest relatedness is used, and ties keep the first entry met. An empty
            // dictionary yields an empty string.
            XmlLanguage xmlLanguage = XmlLanguage.GetLanguage(CultureInfo.CurrentUICulture.IetfLanguageTag);
            string displayName;
            if (nameDictionary.TryGetValue(xmlLanguage, out displayName))
            {
                return displayName;
            }
            // Starting at -1 guarantees that any non-empty dictionary returns some name, because
            // GetRelatedness never goes below 0.
            int bestRelatedness = -1;
            string bestName = string.Empty;
            foreach (var fontName in nameDictionary)
            {
                int relatedness = FontHelper.GetRelatedness(fontName.Key, xmlLanguage);
                if (relatedness > bestRelatedness)
                {
                    bestRelatedness = relatedness;
                    bestName = fontName.Value;
                }
            }
            return bestName;
        }


        /// <summary>
        /// Ist die Sprache des Keys (Schlüsselbezeichners) im nameDictionary gleich der Cultur abhängigen Language?
        /// </summary>
        private static int GetRelatedness(XmlLanguage keyLang, XmlLanguage userLang)
        {
            // Unknown language tags throw an ArgumentException, which is caught so the entry
            // simply scores 0.
            try
            {
                CultureInfo keyCulture = CultureInfo.GetCultureInfoByIetfLanguageTag(keyLang.IetfLanguageTag);
                CultureInfo userCulture = CultureInfo.GetCultureInfoByIetfLanguageTag(userLang.IetfLanguageTag);
                if (!userCulture.IsNeutralCulture)
                {
                    userCulture = userCulture.Parent;
                }
                // Scores 2 for a direct parent relationship. Example: key "en" and user "en-US",
                // because "en" followed by '-' starts "en-US".
                if (FontHelper.IsPrefixOf(keyLang.IetfLanguageTag, userLang.IetfLanguageTag) || userCulture.Equals(keyCulture))
                {
                    return 2;
                }
                // Scores 1 for sibling regions. Example: key "en-GB" and user "en-US", since the
                // trimmed "en" is a prefix of "en-GB".
                if (FontHelper.IsPrefixOf(FontHelper.TrimSuffix(userLang.IetfLanguageTag), keyLang.IetfLanguageTag) || userCulture.Equals(keyCulture.Parent))
                {
                    return 1;
                }
                return 0;
            }
            catch (ArgumentException)
            {
            }
            return 0;
        }

        /// <summary>
        /// Nimmt den Tag-Suffix weg, wenn er vorhanden ist.
        /// </summary>
        private static string TrimSuffix(string tag)
        {
            // A dash at position 0 is not treated as a suffix separator. Example: "zh-Hant-TW"
            // becomes "zh-Hant".
            int index = tag.LastIndexOf('-');
            if (index > 0)
            {
                return tag.Substring(0, index);
            }
            return tag;
        }

        /// <summary>
        /// Existiert der Ausschnitt tag im FamilyName?
        /// </summary>
        private static bool IsPrefixOf(string prefix, string tag)
        {
            // Requires a '-' right after the prefix, so "en" matches "en-US" but not "eng", and
            // equal strings never match.
            return prefix.Length < tag.Length && tag[prefix.Length] == '-' && string.CompareOrdinal(prefix, 0, tag, 0, prefix.Length) == 0;
        }
    }
}
