using System;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.OutputWPF.View;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// What the positioning control hands the arranger: an object dragged or resized on the canvas,
    /// and whether the canvas fetches a rectangle (output preview, text or marking object to place).
    /// The fetched rectangle and object come in through OutputPreviewSelectionRect and OutputPreviewSelObj.
    /// </summary>
    public partial class ArrangerVM
    {
        private ObjectChangedStruct m_EngravableObjectChanged;

        /// <summary>
        /// The object dragged or resized on the canvas (list index, new position and size in mm) is
        /// moved by the arranger; its record reads the new place back and the tracker follows it.
        /// </summary>
        public ObjectChangedStruct EngravableObjectChanged
        {
            get
            {
                return m_EngravableObjectChanged;
            }
            set
            {
                m_EngravableObjectChanged = value;
                // The control holds null until the first drag ends.
                if (value == null)
                    return;
                try
                {
                    EngravableObjectViewRecord record = m_EngrObjList[value.IndexFrom];
                    _SimpleOutputParameterStruct outputParam = record.GetOutputParameter.GetParameter();
                    MoveObjectTo(record.ArrangerIdx, value.Dim.X, value.Dim.Y, value.Dim.Width, value.Dim.Height,
                        outputParam.dbRepeatWidth, outputParam.dbRepeatHeight, outputParam.uiRepCircum, false, false,
                        true, false, true, true, true, true, true, false);
                }
                catch (Exception ex)
                {
                    ZaldavexTextMgr.ShowErrorDlg(ZaldavexExceptions.ExceptionToSPAException(ex));
                }
            }
        }

        /// <summary>
        /// A text or marking object waits for the rectangle the user draws on empty space.
        /// </summary>
        public bool FetchingForTextOrMarkingObject
        {
            get
            {
                return (FetchTextObject || FetchMarkingObject);
            }
        }

        /// <summary>
        /// The canvas fetches a rectangle while the output preview is on or a text or marking object waits.
        /// </summary>
        public bool FetchingEnabled
        {
            get
            {
                return (OutputPreviewActive || FetchingForTextOrMarkingObject);
            }
        }
    }
}
