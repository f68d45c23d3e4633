/*
 * Asks for a head ID in an OK/Cancel dialog that also shows a description passed in by the caller.
 * The text block and text box use the dialog itself as their data context, so their bindings read
 * the Description and HeadID properties.
 */
using System.Windows;
using System.Windows.Controls;
using GALDEVIO.ModernUI.Windows.Controls;
using GALDEVIO.Zaldavex.WPFControlLib;
using GALDEVIO.Zaldavex.BasicCLRLib;

namespace GALDEVIO.Zaldavex.OutputWPF.View.Settings
{
    /// <summary>
    /// Interaction logic for MAXHeadIDIdentification.xaml
    /// </summary>
    public partial class MAXHeadIDIdentificationDialog : ModernDialog
    {
        /// <summary>
        /// Plain auto-properties raise no change notification, so bound controls don't react to
        /// later assignments on their own.
        /// </summary>
        public string Description
        {
            get;
            set;
        }

        public string HeadID
        {
            get;
            set;
        }

        public MAXHeadIDIdentificationDialog(string u_strDescription) : base(MessageBoxButton.OKCancel)
        {
            InitializeComponent();

            TextBlock_ID.DataContext = this;
            TextBox_ID.DataContext = this;
            Description = u_strDescription;

            TreeHelper.UpdateAllChildBindingsUsingExceptionValidations(this);
        }
    }
}
