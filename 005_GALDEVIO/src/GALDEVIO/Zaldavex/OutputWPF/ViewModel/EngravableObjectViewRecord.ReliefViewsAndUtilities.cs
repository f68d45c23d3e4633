/*
 * Builds the WPF 3D relief content of an engravable object and rebuilds it when the arranger
 * reports a valid job with the relief view on. It passes output-preview abort and refresh requests
 * to the arranger view model. Small utilities convert between a marking use plus a register-mark
 * flag and a single index from 0 to 6. Another utility turns the arranger's no-merge bit flags
 * into a newline-separated tooltip. The class raises PropertyChanged through OnPropertyChanged,
 * for example after the relief grid is rebuilt, so that bindings re-read Relief3DContent.
 */
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Media3D;


using GALDEVIO.Zaldavex.BasicCLRLib;
using GALDEVIO.Zaldavex.CAMCLRLib;
using GALDEVIO.Zaldavex.WPFControlLib;
using CAMInterOpLib;

using System.ComponentModel;
using GALDEVIO.Zaldavex.OutputWPF.Resources;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class EngravableObjectViewRecord : INotifyPropertyChanged
    {
        #region CPU Relief calculation

        /// <summary>
        /// Adds five flat faces of an axis-aligned box to m_Relief3DContent: top, front, back,
        /// right and left. No bottom face is built. Each face is its own GeometryModel3D made of
        /// two triangles with six unshared vertices. u_inCount is taken by reference but is not
        /// read or written here.
        /// </summary>
        void DrawQuboid(float u_flLeft, float u_flRight, float u_flTop, float u_flBottom, float u_flFront, float u_flBack, ref int u_inCount)
        {
            #region DrawRect

            // The top face lies in the plane Y = u_flTop. Its normals all point up (0,1,0), and
            // the indices are simply 0 to 5 because no vertex is reused.
            MeshGeometry3D meshTop = new MeshGeometry3D();
            meshTop.Positions.Add(new Point3D(u_flRight, u_flTop, u_flBack));
            meshTop.Positions.Add(new Point3D(u_flRight, u_flTop, u_flFront));
            meshTop.Positions.Add(new Point3D(u_flLeft, u_flTop, u_flBack));
            meshTop.Positions.Add(new Point3D(u_flRight, u_flTop, u_flFront));
            meshTop.Positions.Add(new Point3D(u_flLeft, u_flTop, u_flFront));
            meshTop.Positions.Add(new Point3D(u_flLeft, u_flTop, u_flBack));
            meshTop.TriangleIndices.Add(0);
            meshTop.TriangleIndices.Add(1);
            meshTop.TriangleIndices.Add(2);
            meshTop.TriangleIndices.Add(3);
            meshTop.TriangleIndices.Add(4);
            meshTop.TriangleIndices.Add(5);
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            meshTop.Normals.Add(new Vector3D(0, 1, 0));
            // A single brush material is shared by every face. Setting it as BackMaterial as well
            // makes each triangle visible from both sides, whatever its winding order.
            var material = new DiffuseMaterial(new SolidColorBrush(colMatColor));
            GeometryModel3D modelTop = new GeometryModel3D(meshTop, material);
            modelTop.BackMaterial = material;
            m_Relief3DContent.Children.Add(modelTop);
            #endregion DrawRect

            #region DrawRightTriangle
            GeometryModel3D modelRigthTriangle;
            {
                // Despite the region name, this block draws the front face in the plane Z =
                // u_flFront, spanning left to right and bottom to top.
                MeshGeometry3D mesh = new MeshGeometry3D()
                {
                    Positions =
                    {
                        new Point3D(u_flRight,  u_flTop,    u_flFront ),
                        new Point3D(u_flLeft, u_flTop,   u_flFront ),
                        new Point3D(u_flRight,  u_flBottom,   u_flFront ),
                        new Point3D(u_flLeft,u_flBottom,  u_flFront ),
                        new Point3D(u_flRight,  u_flBottom,  u_flFront ),
                        new Point3D(u_flLeft, u_flTop,   u_flFront )
                    },
                    TriangleIndices =
                    {
                        0, 1, 2,
                        3, 4, 5
                    },
                    Normals =
                    {
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1)
                    }
                };
                modelRigthTriangle = new GeometryModel3D(mesh, material);
                modelRigthTriangle.BackMaterial = material;
                m_Relief3DContent.Children.Add(modelRigthTriangle);
            }

            #endregion DrawRightTriangle

            #region DrawLeftTriangle
            GeometryModel3D modelLeftTriangle;
            {
                // This mesh is the matching face in the plane Z = u_flBack, with the same normals
                // as the front face.
                MeshGeometry3D mesh = new MeshGeometry3D()
                {
                    Positions =
                    {
                        new Point3D(u_flRight,  u_flTop,    u_flBack ), //t
                        new Point3D(u_flLeft, u_flTop,     u_flBack ), //t
                        new Point3D(u_flRight,  u_flBottom, u_flBack ), //R
                        new Point3D(u_flRight,  u_flBottom, u_flBack ), //R
                        new Point3D(u_flLeft, u_flTop,     u_flBack ), //t
                        new Point3D(u_flLeft,u_flBottom,   u_flBack )  //b
                    },
                    TriangleIndices =
                    {
                        0, 1, 2,
                        3, 4, 5
                    },
                    Normals =
                    {
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1),
                        new Vector3D(0,1,1)
                    }
                };
                modelLeftTriangle = new GeometryModel3D(mesh, material);
                modelLeftTriangle.BackMaterial = material;
                m_Relief3DContent.Children.Add(modelLeftTriangle);
            }

            #endregion DrawLeftTriangle

            #region DrawRightRect
            GeometryModel3D modelRight;
            {
                // The right face lies in the plane X = u_flRight, with normals along +X.
                MeshGeometry3D mesh = new MeshGeometry3D()
                {
                    Positions =
                    {
                        new Point3D(u_flRight,  u_flBottom,   u_flBack ),
                        new Point3D(u_flRight,  u_flBottom,   u_flFront ),
                        new Point3D(u_flRight,  u_flTop,  u_flBack ),
                        new Point3D(u_flRight,  u_flBottom,  u_flFront ),
                        new Point3D(u_flRight,  u_flTop,     u_flFront ),
                        new Point3D(u_flRight,  u_flTop,  u_flBack )
                    },
                    TriangleIndices =
                    {
                        0, 1, 2,
                        3, 4, 5
                    },
                    Normals =
                    {
                        new Vector3D(1,0,0),
                        new Vector3D(1,0,0),
                        new Vector3D(1,0,0),
                        new Vector3D(1,0,0),
                        new Vector3D(1,0,0),
                        new Vector3D(1,0,0)
                    }
                };
                modelRight = new GeometryModel3D(mesh, material);
                modelRight.BackMaterial = material;
                m_Relief3DContent.Children.Add(modelRight);
            }

            #endregion DrawRightRect

            #region DrawleftRect
            GeometryModel3D modelLeft;
            {
                // The left face lies in the plane X = u_flLeft, with normals along -X.
                MeshGeometry3D mesh = new MeshGeometry3D()
                {
                    Positions =
                {
                    new Point3D(u_flLeft,u_flBottom,  u_flBack ),
                    new Point3D(u_flLeft,   u_flTop,      u_flBack ),
                    new Point3D(u_flLeft,u_flBottom,   u_flFront ),
                    new Point3D(u_flLeft,u_flBottom, u_flFront ),
                    new Point3D(u_flLeft,   u_flTop,     u_flBack ),
                    new Point3D(u_flLeft,   u_flTop,      u_flFront )
                    },
                    TriangleIndices =
                    {
                        0, 1, 2,
                        3, 4, 5
                    },
                    Normals =
                    {
                        new Vector3D(-1,0,0),
                        new Vector3D(-1,0,0),
                        new Vector3D(-1,0,0),
                        new Vector3D(-1,0,0),
                        new Vector3D(-1,0,0),
                        new Vector3D(-1,0,0)
                    }
                };
                modelLeft = new GeometryModel3D(mesh, material);
                modelLeft.BackMaterial = material;
                m_Relief3DContent.Children.Add(modelLeft);
            }
            #endregion DrawleftRect

        }

        /// <summary>
        /// Returns the cross product of the edges p0→p1 and p1→p2 without normalizing it, so its
        /// length is twice the triangle's area. Example: (0,0,0), (1,0,0), (1,1,0) gives
        /// (1,0,0)×(0,1,0) = (0,0,1).
        /// </summary>
        Vector3D CalculateTriangleNormal(Point3D p0, Point3D p1, Point3D p2)
        {
            Vector3D v0 = new Vector3D(p1.X - p0.X, p1.Y - p0.Y, p1.Z - p0.Z);
            Vector3D v1 = new Vector3D(p2.X - p1.X, p2.Y - p1.Y, p2.Z - p1.Z);
            return Vector3D.CrossProduct(v0, v1);
        }

        #endregion CPU Relief calculation

        #region Update Views

        /// <summary>
        /// Callback type whose single flag defaults to true when the caller omits it.
        /// </summary>
        public delegate void FuncCB(bool u_boDefault = true);

        private delegate void SetUpdateObjectOverviewDelegate(bool u_boShowAnimation, bool u_boForceUpdate);
        #endregion

        #region 2D-Flächenprozessierung relevant

        /// <summary>
        /// Bestimmt die neue 3D Ansicht, wird für eine Flächenprozessierung auch das Relief3D Gitter neu aufgebaut.
        /// </summary>
        public void UpdateRelief3DView()
        {
            // The relief is rebuilt only when the arranger holds a valid job and the relief view
            // is switched on. Otherwise the existing content is left as it is.
            if (m_ArrangerVM.JobValidFromArranger == false) 
                return;

            if (m_ArrangerVM.ShowRelief3D == false) 
                return;

           

            // Only the two dot-generation preprocessing modes rebuild the vertex grid. In every
            // other mode this method does nothing past the guards.
            if (GetOutputParameter.ProductionPreProcessing == (int)_EProductionPreProcessing.ProductionPreProcessing_DotGenerate || GetOutputParameter.ProductionPreProcessing == (int)_EProductionPreProcessing.ProductionPreProcessing_Rasterize_DotGenerate)
            {
                // The half point counts are doubled plus one so that the grid has an odd size with
                // a centre point. For example, half counts of 10 and 6 give a 21 × 13 grid.
                int iXPointsPad = GetHalfPointsX();
                int iYPointsPad = GetHalfPointsY();
                UpdateVertexBuffer(2 * iXPointsPad + 1, 2 * iYPointsPad + 1);
                // Raising the notification after UpdateVertexBuffer makes bound 3D views pick up
                // the rebuilt content.
                OnPropertyChanged("Relief3DContent");
            }
        }


        /// <summary>
        /// Aktives Output Preview wird abgebrochen.
        /// </summary>
        public void AbortOutputPreview()
        {
            // The abort is forwarded only while a preview is running, so calling this with no
            // active preview does nothing.
            if (m_ArrangerVM.OutputPreviewActive == true)
            {
                m_ArrangerVM.AbortOutputPreviewBitmap();
            }
        }

        /// <summary>
        /// Neudarstellung der Gravurparameter, wenn ein aktives Output Preview vorhanden ist.
        /// </summary>
        public void UpdateOutputPreview()
        {
            if (m_ArrangerVM.OutputPreviewActive == false)
                return;

            // An empty selection rectangle or an invalid job also skips the refresh, because the
            // preview zooms to that selection without panning.
            if (m_ArrangerVM.OutputPreviewSelectionRect.IsEmpty || m_ArrangerVM.JobValidFromArranger == false)
                return;

            //Start der Bitmap Synthese eines Output Previews
            m_ArrangerVM.UpdateOutputPreviewBitmap(EPreviewZoomMode.Zoom_Selection, EPanDirection.Pan_None);
        }
        #endregion


     
        #region Utilities

        /// <summary>
        /// Packs the marking use and the register-mark flag into one index. Pico, PicoTable and
        /// PicoFullTable map to 0–2 without a register mark and to 4–6 with one. Every other use
        /// maps to 3 in both cases, so the flag is lost for those uses.
        /// </summary>
        public int MapMarkingUseAndAdditionalRegisterMarkToIndex(CAMInterOpLib._EEngravableMarkingUse u_eUse, bool u_boAddRegisterMark)
        {
            if (u_boAddRegisterMark == false)
            {
                switch (u_eUse)
                {
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_Pico: return 0;
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoTable: return 1;
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoFullTable: return 2;
                    default: return 3;
                }
            }
            else
            {
                switch (u_eUse)
                {
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_Pico: return 4;
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoTable: return 5;
                    case CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoFullTable: return 6;
                    default: return 3;
                }
            }
        }

        /// <summary>
        /// Reverses the packing: 0/4 give Pico, 1/5 PicoTable, 2/6 PicoFullTable and 3 HairCross.
        /// Any other index keeps the Pico preset above. So a non-Pico use packed to 3 comes back as
        /// HairCross without a register mark.
        /// </summary>
        public void MapIndexToMarkingUseAndAdditionalRegisterMark(int u_inIndex, out CAMInterOpLib._EEngravableMarkingUse u_eUse, out bool u_boAddRegisterMark)
        {
            u_eUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_Pico;

            switch (u_inIndex)
            {
                case 0:
                case 4: u_eUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_Pico; break;
                case 1:
                case 5: u_eUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoTable; break;
                case 2:
                case 6: u_eUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_PicoFullTable; break;
                case 3: u_eUse = CAMInterOpLib._EEngravableMarkingUse.EngravableMarkingUse_HairCross; break;
            }

            // The flag is true for every index above 3, including out-of-range values such as 7.
            u_boAddRegisterMark = (u_inIndex > 3);
        }



        /// <summary>
        /// Prüft ob Inlay Objekte (Markierungsobjekte) mit "Auto positioniert" an ist vorhanden sind.
        /// </summary>
        public bool IsAnyInlayObjectAutoPositioned()
        {
            // Non-marking objects always answer false without looking at InlayParameter. For
            // marking objects, the loop stops at the first inlay with AutoPositioning set.
            if (!IsMarkingObject)
                return false;

            foreach (CInlayObjectParameterProperties inlayParameter in InlayParameter)
            {
                if (inlayParameter.AutoPositioning == true)
                    return true;
            }

            return false;
        }

        string GetNoMergeableToolTipText()
        {
            string ret = "";

            uint uiNoMergeFlags = 0;

            // If the arranger call fails with the SPA exception code 4375, the flags stay 0 and
            // the method ends up returning null. Any other exception is rethrown.
            try
            {
                m_ArrangerVM.ArrangerItf.GetObjectsNoMergeFlags(ArrangerIdx, out uiNoMergeFlags);
            }
            catch (Exception ex)
            {
                if (ZaldavexExceptions.IsSPAException(ex, 4375) == false)
                    throw ex;
            }

            // bSeparator stays true until the first text is appended. After that, every further
            // flag puts "\n" in front of its text, so there is no leading or trailing newline.
            bool bSeparator = true;
            string strMerge;

            // Each block tests one bit independently and appends its localized reason. Example:
            // with only the EngravingMode and Speed bits set, the result is the engraving-mode
            // text, a newline, then the speed text.
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_EngravingMode) == (uint)ENoMergeFlags.NoMergeFlag_EngravingMode){
                strMerge = Strings.IDS_NM_ENGRAVINGMODE;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_PrintMedium) == (uint)ENoMergeFlags.NoMergeFlag_PrintMedium){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_PRINTMEDIUM;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_Material) == (uint)ENoMergeFlags.NoMergeFlag_Material){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_MATERIAL;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_OutputMode) == (uint)ENoMergeFlags.NoMergeFlag_OutputMode){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_OUTPUTMODE;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_Speed) == (uint)ENoMergeFlags.NoMergeFlag_Speed){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_SPEED;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_Focus) == (uint)ENoMergeFlags.NoMergeFlag_Focus){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_FOCUS;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_Power) == (uint)ENoMergeFlags.NoMergeFlag_Power){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_POWER;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_PulseDelay) == (uint)ENoMergeFlags.NoMergeFlag_PulseDelay){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_PULSEDELAY;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_ResX) == (uint)ENoMergeFlags.NoMergeFlag_ResX){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_RESX;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_ResY) == (uint)ENoMergeFlags.NoMergeFlag_ResY){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_RESY;
                ret = ret + strMerge;
                bSeparator = false;
            }

            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_ResYDistortionTolerance) == (uint)ENoMergeFlags.NoMergeFlag_ResYDistortionTolerance){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_RESYDISTORTION;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_PrintingMethod) == (uint)ENoMergeFlags.NoMergeFlag_PrintingMethod){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_PRINTINGMETHOD;
                ret = ret + strMerge;
                bSeparator = false;
            }
            if ((uiNoMergeFlags & (uint)ENoMergeFlags.NoMergeFlag_ExposeIntensity) == (uint)ENoMergeFlags.NoMergeFlag_ExposeIntensity){
                if (bSeparator == false)
                    ret = ret + "\n";
                strMerge = Strings.IDS_NM_EXPOSEINTENSITY;
                ret = ret + strMerge;
                bSeparator = false;
            }


            // Returns null rather than an empty string when no known flag is set.
            if (!String.IsNullOrEmpty(ret))
                return ret;
            else
                return null;

        }


        #endregion


        #region INotifyPropertyChanged Member

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copying the handler into a local first means a subscriber removed between the null
            // check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = this.PropertyChanged;
            if (handler != null)
            {
                var e = new PropertyChangedEventArgs(propertyName);
                handler(this, e);
            }
        }

        /// <summary>
        /// With Conditional("DEBUG"), calls to this method are removed from non-DEBUG builds. The
        /// check uses TypeDescriptor, so it only recognizes public instance properties.
        /// </summary>
        [Conditional("DEBUG")]
        [DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object.
            if (TypeDescriptor.GetProperties(this)[propertyName] == null)
            {
                string msg = "Invalid property name: " + propertyName;
                // An unknown name throws only when ThrowOnInvalidPropertyName is true; otherwise
                // it is silently accepted.
                if (this.ThrowOnInvalidPropertyName)
                    throw new Exception(msg);
            }
        }
        #endregion // INotifyPropertyChanged Member



        /// <summary>
        /// Defaults to false, and only this class can set it.
        /// </summary>
        protected virtual bool ThrowOnInvalidPropertyName { get; private set; }

    }
}
