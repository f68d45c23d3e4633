/*
 * Holds the output settings of a new job for the last wizard page, together with the order data
 * that is passed on to the wizard. Init and SelectedLayoutChanged seed the passes, speed, power,
 * repeats, test output and inflate values from the first arranger entry of the template the layout
 * page has selected. NoFillingBetweenObjects is never taken from the template. Each order data
 * setter pushes all four order values to the wizard, but only when Industry 4.0 support was given
 * at construction. IsValid always returns true, so this page never blocks the wizard.
 */
using CAMInterOpLib;
using GALDEVIO.Zaldavex.OutputWPF.TemplateInfo;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    /// <summary>
    /// Last wizard page: output specials of the new job (passes, speed, power, repeats, test
    /// output, inflating) taken from the template and changeable, and the Industry 4.0 order data.
    /// </summary>
    public class JobSpecialsPageVM : JobWizardPageBaseVM
    {
        /// <summary>
        /// Both flags are fixed at construction and are only exposed read-only to the view.
        /// </summary>
        private readonly bool m_boPowerAdjustable;
        private readonly bool m_boIndustry4_0_Support;

        /// <summary>
        /// Passes and repeats start at 1, and their setters keep them at 1 or more.
        /// </summary>
        private uint m_uiMultiPassOutput = 1;
        private double m_dbOutputSpeedMPS;
        private double m_dbOutputPower;
        private uint m_uiRepeatsInCircumference = 1;
        private bool m_boTestOutput;
        private bool m_boInflatePrintForm;
        private bool m_boNoFillingBetweenObjects;

        private string m_strOrderNumber = string.Empty;
        private string m_strProductCode = string.Empty;
        private string m_strRecipeName = string.Empty;
        private uint m_uiQuantityToProduce;

        public JobSpecialsPageVM(JobWizardVM u_JobWizardVM, _EGUIMode u_eGUIMode, bool u_boScreenTypesAvailable, bool u_boIsDarkTheme,
            bool u_boPowerAdjustable, bool u_boIndustry4_0_Support)
            : base(u_JobWizardVM, u_eGUIMode, u_boScreenTypesAvailable, u_boIsDarkTheme)
        {
            m_ePageNr = EJobPage.JobPage_Specials;
            m_boPowerAdjustable = u_boPowerAdjustable;
            m_boIndustry4_0_Support = u_boIndustry4_0_Support;
        }

        /// <summary>
        /// SelectedLayoutChanged indexes m_JobWizardVM.Pages by the layout page number, so the
        /// wizard and its pages must exist before Init is called.
        /// </summary>
        public void Init()
        {
            SelectedLayoutChanged();
        }

        public bool IsPowerAdjustable { get { return m_boPowerAdjustable; } }
        public bool IsIndustry4_0_Support { get { return m_boIndustry4_0_Support; } }

        /// <summary>
        /// The specials start with the values stored in the template's first object.
        /// </summary>
        public override void SelectedLayoutChanged()
        {
            // The layout page returns its selected template, or the base fallback if none is
            // selected. If there is no template, no job info or no arranger entry, the current
            // values stay as they are.
            JobTemplateInfo template = m_JobWizardVM.Pages[(int)EJobPage.JobPage_Layout].GetSelectedLayoutTemplate();
            if (template != null && template.m_JobInfo != null && template.m_JobInfo.SingleArrangerInfo.Count > 0)
            {
                // Only the first arranger entry is read; any further entries are ignored.
                SingleArrangerInfo info = template.m_JobInfo.SingleArrangerInfo[0];
                // The values are set through the properties, so clamping and change notification
                // apply; for example, a template with 0 passes yields 1.
                MultiPassOutput = info.MultiOutputPasses;
                OuputSpeedMPS = info.OutputSpeedMPS;
                OuputPower = info.OutputPower;
                RepeatsInCircumference = info.RepeatsInCircumference;
                TestOutput = info.TestOutputMode;
                InflatePrintForm = info.InflatePrintForm;
            }
        }

        public uint MultiPassOutput
        {
            get { return m_uiMultiPassOutput; }
            // For a uint, the only value below 1 is 0, so 0 becomes 1 and 3 stays 3. The change is
            // raised even when the value is unchanged.
            set { m_uiMultiPassOutput = (value < 1) ? 1 : value; OnPropertyChanged("MultiPassOutput"); }
        }

        public double OuputSpeedMPS
        {
            get { return m_dbOutputSpeedMPS; }
            set { m_dbOutputSpeedMPS = value; OnPropertyChanged("OuputSpeedMPS"); }
        }

        public double OuputPower
        {
            get { return m_dbOutputPower; }
            set { m_dbOutputPower = value; OnPropertyChanged("OuputPower"); }
        }

        public uint RepeatsInCircumference
        {
            get { return m_uiRepeatsInCircumference; }
            set { m_uiRepeatsInCircumference = (value < 1) ? 1 : value; OnPropertyChanged("RepeatsInCircumference"); }
        }

        public bool TestOutput
        {
            get { return m_boTestOutput; }
            set { m_boTestOutput = value; OnPropertyChanged("TestOutput"); }
        }

        public bool InflatePrintForm
        {
            get { return m_boInflatePrintForm; }
            set { m_boInflatePrintForm = value; OnPropertyChanged("InflatePrintForm"); }
        }

        public bool NoFillingBetweenObjects
        {
            get { return m_boNoFillingBetweenObjects; }
            set { m_boNoFillingBetweenObjects = value; OnPropertyChanged("NoFillingBetweenObjects"); }
        }

        #region Industry 4.0 order data (handed to the wizard)
        public string OrderNumber
        {
            get { return m_strOrderNumber; }
            // Every change sends all four order values at once, so the wizard always holds the
            // latest complete set.
            set { m_strOrderNumber = value; OnPropertyChanged("OrderNumber"); UpdateI40Parameter(); }
        }

        public string ProductCode
        {
            get { return m_strProductCode; }
            set { m_strProductCode = value; OnPropertyChanged("ProductCode"); UpdateI40Parameter(); }
        }

        public string RecipeName
        {
            get { return m_strRecipeName; }
            set { m_strRecipeName = value; OnPropertyChanged("RecipeName"); UpdateI40Parameter(); }
        }

        public uint QuantityToProduce
        {
            get { return m_uiQuantityToProduce; }
            set { m_uiQuantityToProduce = value; OnPropertyChanged("QuantityToProduce"); UpdateI40Parameter(); }
        }

        private void UpdateI40Parameter()
        {
            // Without Industry 4.0 support or a wizard, the order data stays only in this page.
            if (m_boIndustry4_0_Support && m_JobWizardVM != null)
            {
                m_JobWizardVM.SetI40Parameter(m_strOrderNumber, m_strProductCode, m_strRecipeName, m_uiQuantityToProduce);
            }
        }
        #endregion

        public override string DisplayName
        {
            get { return Resources.Strings.JobSpecials_Name; }
        }

        public override string DisplayNameUpper
        {
            get { return Resources.Strings.JobSpecials_Name.ToUpper(); }
        }

        internal override bool IsValid()
        {
            return true;
        }
    }
}
