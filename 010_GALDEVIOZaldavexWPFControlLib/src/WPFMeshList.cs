/*
 * Shows a combo box of mesh values taken from the registry's default mesh list, and keeps the
 * integer Mesh dependency property and the selected combo item in step. GetMeshListFromRegistry
 * rebuilds DefinedMeshs as a whole. It adds the current Mesh when the registry lacks it and
 * appends a last entry whose Value is Int32.MaxValue, which acts as an edit marker. A change to
 * Mesh runs SetMesh, which reloads the list if needed and then selects the matching item. Choosing
 * an ordinary item writes its value back to Mesh, while choosing the marker opens
 * ModifyMeshListDlg and, if confirmed, forces a reload.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;

using RegistryModuleLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

using System.ComponentModel;

namespace GALDEVIO.Zaldavex.WPFControlLib
{
    /// <summary>
    /// Interaction logic for WPFMeshList.xaml
    /// </summary>
    public partial class WPFMeshList : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// constructor
        /// </summary>
        public WPFMeshList()
        {
            InitializeComponent();

            //to allow binding to itself
            MeshComboBox.DataContext = this;
            // The registry is read through a COM interface, so loading is skipped when a designer
            // creates the control, and the list stays empty there.
            if (!DesignerProperties.GetIsInDesignMode(this))
            {
                GetMeshListFromRegistry();
            }
        }

        public int Mesh
        {
            get { return (int)GetValue(MeshProperty); }
            set
            {
                SetValue(MeshProperty, value);
            }
        }

        /// <summary>
        /// The default is 155. WPF calls the callback only when the stored value actually changes,
        /// so assigning the same number again does not reselect anything.
        /// </summary>
        public static readonly DependencyProperty MeshProperty =
          DependencyProperty.Register("Mesh", typeof(int), typeof(WPFMeshList),
          new FrameworkPropertyMetadata(155, new PropertyChangedCallback(OnDependencyPropertyChanged)));

        /// <summary>
        /// Mesh already holds the new value when this runs, so a reload inside SetMesh puts that
        /// value into the list even when it is not a preset.
        /// </summary>
        private static void OnDependencyPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {

            if (obj != null)
            {
                if (obj is WPFMeshList)
                {
                    WPFMeshList meshList = obj as WPFMeshList;

                    if (e.Property.Name == "Mesh")
                    {
                        meshList.SetMesh((int)e.NewValue);
                    }
                }
            }
        }

        /// <summary>
        /// The setter raises a change only for a different list instance, so the list is always
        /// replaced rather than edited in place.
        /// </summary>
        private BindingList<MeshComboItem> m_DefinedMeshs = new BindingList<MeshComboItem>();
        public BindingList<MeshComboItem> DefinedMeshs
        {
            get => m_DefinedMeshs;
            set
            {
                if(m_DefinedMeshs != value)
                {
                    m_DefinedMeshs = value;
                    OnPropertyChanged("DefinedMeshs");
                }
            }
        }

        private MeshComboItem m_SelectedMesh;
        public MeshComboItem SelectedMesh
        {
            get => m_SelectedMesh;
            set
            {
                // Writing Mesh runs the callback and SetMesh, which finds this same item and
                // assigns it again, and this check stops that round trip. The marker item is never
                // copied to Mesh.
                if (value != m_SelectedMesh)
                {
                    m_SelectedMesh = value;
                    OnPropertyChanged("SelectedMesh");
                    if (value != null && value.Value != Int32.MaxValue)
                    {
                        Mesh = value.Value;
                    }
                }
            }
        }

        /// <summary>
        /// Takes typed text. A parsed number missing from the list is added, the list is sorted
        /// using MeshComboItem's own ordering, and the whole list is replaced. Text that does not
        /// parse falls back to the current Mesh. Example: "180" with presets 100 and 155 adds an
        /// item 180 and selects it, which sets Mesh to 180.
        /// </summary>
        public string NewMesh
        {
            set
            {
                int newMesh;
                if (int.TryParse(value, out newMesh))
                {
                    bool bFound = false;
                    foreach (MeshComboItem mci in m_DefinedMeshs)
                    {
                        if (mci.Value == newMesh)
                        {
                            bFound = true;
                            break;
                        }
                    }
                    if (!bFound)
                    {
                        var tmpDefinedMeshs = m_DefinedMeshs.ToList();
                        tmpDefinedMeshs.Add(new MeshComboItem { Value = newMesh, DisplayName = newMesh.ToString() });
                        tmpDefinedMeshs.Sort();

                        BindingList<MeshComboItem> boundDefinedMeshs = new BindingList<MeshComboItem>();
                        foreach (MeshComboItem mci in tmpDefinedMeshs)
                        {
                            boundDefinedMeshs.Add(mci);
                        }
                        DefinedMeshs = boundDefinedMeshs;
                    }
                }
                else
                {
                    newMesh = Mesh;
                }

                foreach(MeshComboItem mci in DefinedMeshs)
                {
                    if(mci.Value == newMesh)
                    {
                        SelectedMesh = mci;
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the edit marker is chosen. On confirmation the dialog's value becomes
        /// Mesh and the list is reloaded. On cancel, the item matching the current Mesh is
        /// reselected so the marker does not stay selected.
        /// </summary>
        private void OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (MeshComboBox.SelectedItem != null)
            {
                // The update of SelectedMesh is not implemented via binding - there I had problems with:
                // after the mesh list has been refreshed, the SelectedMesh value has been set to null automatically and 
                // there was no notification to the outside
                if (((MeshComboItem)MeshComboBox.SelectedItem).Value == Int32.MaxValue) // end of list
                {
                    ModifyMeshListDlg modMeshListDlg = new ModifyMeshListDlg(Mesh);
                    var result = modMeshListDlg.ShowDialog();//sets the DialogResult parameter
                    // ShowDialog returns a nullable bool, and only an explicit true counts as
                    // confirmation.
                    if (result != null && (bool)result)
                    {
                        int newMesh = modMeshListDlg.GetMesh();
                        Mesh = newMesh; // first, so the reload keeps it in the list when it is no preset
                        SetMesh(newMesh, true); // ... and determine the new SelectedItemn
                    }
                    else // return to reelvant Item
                    {
                        foreach (MeshComboItem mci in DefinedMeshs)
                        {
                            if (mci.Value == Mesh)
                            {
                                SelectedMesh = mci;
                                break;
                            }
                        }
                    }
                }
            }
            // Marks the routed SelectionChanged event as handled so it does not bubble to parent
            // elements.
            e.Handled = true;
        }

        /// <param name="u_inMesh">new Mesh value</param>
        /// <param name="boReloadMeshList">true, if modification of Mesh values is done (e.g. in ModifyMeshListDlg)</param>
        public void SetMesh(int u_inMesh, bool boReloadMeshList = false)
        {
            // Searches the current list first and reloads only when the value is absent or a
            // reload is forced. Example: Mesh becomes 200 with presets 100 and 155, so it is not
            // found; the reload yields 100, 155, 200 and the marker, and 200 is selected. If the
            // value is still missing after the reload, SelectedMesh keeps its previous item.
            bool bFound = false;
            if (!boReloadMeshList)
            {
                foreach (MeshComboItem mci in DefinedMeshs)
                {
                    if (mci.Value == u_inMesh)
                    {
                        bFound = true;
                        break;
                    }
                }
            }
            if (!bFound | boReloadMeshList)
            {
                GetMeshListFromRegistry();
            }

            foreach (MeshComboItem mci in DefinedMeshs)
            {
                if (mci.Value == u_inMesh)
                {
                    SelectedMesh = mci;
                    break;
                }
            }
        }

        /// <summary>
        /// Reads the default mesh count, then reads each mesh by index, and publishes the result
        /// through DefinedMeshs. If the registry object does not implement IEndlessOutputParamReg,
        /// the existing list is left unchanged.
        /// </summary>
        private void GetMeshListFromRegistry()
        {
            IGeneralSettings genSets = null;
            try
            {
                ArionGlobals.DllGetArionRegistry(ref genSets);
                IEndlessOutputParamReg regInterface = genSets as IEndlessOutputParamReg;
                if (regInterface != null)
                {
                    UInt16 numberOfDefinedMeshes;
                    regInterface.GetNrOfDefaultMesh(out numberOfDefinedMeshes);
                    int meshNr = 0;

                    List<MeshComboItem> support = new List<MeshComboItem>();
                    bool currentMeshDefined = false;

                    for (UInt16 nr = 0; nr < numberOfDefinedMeshes; nr++)
                    {
                        regInterface.GetDefaultMeshByNr(nr, out meshNr);

                        support.Add(new MeshComboItem { Value = meshNr, DisplayName = meshNr.ToString() });
                        if (meshNr == Mesh)
                        {
                            currentMeshDefined = true;
                        }
                    }

                    // Keeps a non-preset current value visible and selectable.
                    if (!currentMeshDefined) //add currently used resolution
                    {
                        support.Add(new MeshComboItem { Value = Mesh, DisplayName = Mesh.ToString() });
                    }

                    // sort List
                    support.Sort();

                    BindingList<MeshComboItem> boundDefinedMeshs = new BindingList<MeshComboItem>();
                    foreach (MeshComboItem mci in support)
                    {
                        boundDefinedMeshs.Add(mci);
                    }
                    // Add "Edit Values..." to the end of the list
                    string DisplayValName = ZaldavexTextMgr.GetSingleText(TextMgrLib.ETextNr.TextNr_EditValues);
                    // Appended after sorting so the localized edit entry stays last. SelectedMesh
                    // and OnSelectionChanged test for this Int32.MaxValue marker.
                    boundDefinedMeshs.Add(new MeshComboItem { Value = Int32.MaxValue, DisplayName = DisplayValName });
                    DefinedMeshs = boundDefinedMeshs;
                }
            }
            finally
            {
                // Releases the registry COM object whether or not the reads succeeded.
                Marshal.ReleaseComObject(genSets);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
