using System.Collections.Generic;
using TextMgrLib;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    using CAMInterOpLib;

    /// <summary>
    /// Plain settings holder for loading a file. Until they are assigned, Sep stays null, PDFPage
    /// stays 0 and PDFRes stays 0.
    /// </summary>
    public class LoadFileParams
    { 
        /// <summary>
        /// needed for reload
        /// </summary>
        public string SelectedFiles
        {
            get;
            set;
        }

        /// <summary>
        /// rotate image
        /// </summary>
        public _ERotateMode Rotate
        {
            get;
            set;
        }

        /// <summary>
        /// invert image
        /// </summary>
        public bool Invert
        {
            get;
            set;
        }

        /// <summary>
        /// display page
        /// </summary>
        public int PDFPage
        {
            get;
            set;
        }

        // already selected separations
        public List<Separations> Sep
        {
            get;
            set;
        }

        public double PDFRes
        {
            get;
            set;
        }

        /// <summary>
        /// Sep is not created here, so callers must assign a list before adding separations.
        /// </summary>
        public LoadFileParams()
        {
        }
    }
}
