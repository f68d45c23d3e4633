/*
 * Declares the nested delegate, struct and enum types that the other parts of the partial
 * ArrangerVM class work with: preview rendering and selection callbacks, data set entries for the
 * inconsistency callback, object dimensions, file move and exchange signatures, and the
 * auto-engrave stage and load options. Each type here is private except the two ZaldavexSetup
 * delegates, so only code inside ArrangerVM can name the others.
 */
using CAMInterOpLib;
using Newtonsoft.Json;
using System;
using System.Windows;
using System.Windows.Media.Effects;
using UnitMgrLib;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class ArrangerVM : BasicCLRLib.ViewModelBase, IArrangerVM, IArrangerPreviewCB, IArrangerInconsistencyCB, IUnitSinkObj
    {
        #region IArrangerPreviewCB - Definitions

        #region Inside ArrangerVM Only
        //Delegats
        private delegate void OutputPreviewRenderingFinishedDelegate(Byte[] u_pBitmap, UInt32 u_uiBitmapWidth, UInt32 u_uiBitmapHeight);
        /// <summary>
        /// The selection is handed over as a start point plus width and height in doubles, not as
        /// two corner points.
        /// </summary>
        private delegate void OutputPreviewSelectionChangedDelegate(double u_dbStartX, double u_dbStartY, double u_dbWidth, double u_dbHeight);
        #endregion

        #region Preview callbacks
        /// <summary>
        /// Pairs an object index with the error information for that object's finished preview.
        /// </summary>
        private delegate void PreviewFinishedDelegate(uint u_uiObjIdx, IErrorInfo u_pIErrorInfo);
        #endregion
        #endregion

        #region IArrangerInconsistencyCB - Definitions

        #region Inside ArrangerVM Only
        //Struct
        private struct DataSetEntry
        {
            public string DataSet;
            public string DataSetDisplayName;
            /// <summary>
            /// The index is unsigned and 64 bits wide, so it never holds a negative marker value
            /// such as -1.
            /// </summary>
            public UInt64 inIndex;
        }
        #endregion
        #endregion

        #region ZaldavexSetup - Definitions
        //Delegates
        public delegate void RebuildMenuHandler(object sender);
        /// <summary>
        /// Public, so code outside ArrangerVM can supply a handler that receives the new scale
        /// value.
        /// </summary>
        public delegate void ScaleValueForTrackballChangedCB(double u_dbScaleValue);
        #endregion

        #region Local Variables

        #region IArrangerPreviewCB
        private delegate void SetNewFixBorderSizeDelegate(double u_dbOldBorderSizeX, double u_dbOldBorderSizeY);
        private delegate void SetNewCircumferenceDelegate(double u_dbNewCircumference);
        private delegate void ExchangeFileDelegate(UInt32 u_uiArrangerIdx);

        /// <summary>
        /// Carries one object's position, size and repeat values together with the arranger index
        /// it belongs to.
        /// </summary>
        private struct ObjectDimensionStruct
        {
            public double dbStartX;
            public double dbStartY;
            public double dbWidth;
            public double dbHeight;
            public double dbRepeatWidth;
            public double dbRepeatHeight;
            public bool boUseEngravingWidth;
            public bool boUseEngravingHeight;
            //The repetitions in a circle for a rotational repeat
            public UInt32 uiRepInCircumference;
            /// <summary>
            /// Ties these dimensions back to a single arranger entry.
            /// </summary>
            public UInt32 uiArrangerIndex;
        }
        #endregion
        #region IArrangerInconsistencyCB
        /// <summary>
        /// Both indices are signed ints, unlike the unsigned arranger index taken by
        /// ExchangeFileDelegate.
        /// </summary>
        private delegate void MoveFilesDelegate(int u_inFromObjIdx, int u_inToObjIdx);
        #endregion

        #region Loadparameter
        
        /// <summary>
        /// Values are numbered in declaration order from zero, so Stage_Loaded is 2 and
        /// Stage_Aborted is 6; reordering the members changes every numeric value after the moved
        /// one.
        /// </summary>
        private enum EAutoEngraveStage
        {
            Stage_Idle = 0,
            Stage_Loading,
            Stage_Loaded,
            Stage_Starting,
            Stage_Output,
            Stage_OutputComplete,
            Stage_Aborted
        }
        /// <summary>
        /// Being a struct, it is copied on assignment, so setting a flag on a copy leaves the
        /// original's flags unchanged.
        /// </summary>
        private struct LoadObjectStruct
        {
            public bool LoadingAborted;
            public bool SelectOutputPage;
            public bool UseFillObjects;
        }

      
        #endregion


        #endregion
    }
}
