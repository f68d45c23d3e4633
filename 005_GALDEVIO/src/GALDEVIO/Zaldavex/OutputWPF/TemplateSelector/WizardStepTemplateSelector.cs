using System.Windows;
using System.Windows.Controls;
using GALDEVIO.Zaldavex.OutputWPF.ViewModel;

namespace GALDEVIO.Zaldavex.OutputWPF.TemplateSelector
{
    /// <summary>
    /// Defines a selector for a wizard step for each file.
    /// The selector selects the right wizard page depending
    /// on the state of the job template.
    /// </summary>
    public class WizardStepTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets/Sets the smart GUI wizard step data template which includes
        /// the colors (Cut, Mark, Engrave, ...) and layer information of the file.
        /// </summary>
        public DataTemplate StepWizardSmartTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Gets/Sets the standard wizard step data template which is not showing
        /// layer information for the file.
        /// </summary>
        public DataTemplate StepWizardStandardTemplate
        {
            get;
            set;
        }

        /// <summary>
        /// Selects the right wizard step data template.
        /// </summary>
        /// <param name="item">JobWizardPageBaseVM object.</param>
        /// <param name="container">The corresponding wizard step content control.</param>
        /// <returns></returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Anything that is not a JobWizardPageBaseVM, null included, gets no template. WPF
            // then applies its own default presentation.
            if (item != null && item is JobWizardPageBaseVM)
            {
                // IsSmartGUI is read only when the template is selected. Changing it later does
                // not swap the page until the content is set again.
                if ((item as JobWizardPageBaseVM).IsSmartGUI)
                {
                    return StepWizardSmartTemplate;
                }
                else
                {
                    return StepWizardStandardTemplate;
                }
            }
            else
            {
                return null;
            }
        }
    }
}
