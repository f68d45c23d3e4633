/*
 * Exposes the head's X, Z and milling Z positions, held in millimetres, with validity flags and
 * display strings in the current unit. double.MaxValue marks an unknown position: the Valid
 * properties compare against it and the string properties show dashes for it. In non-metric mode
 * values are divided by 25.4 to give inches. The strings are formatted with en-US culture, so the
 * decimal separator is a point whatever the system language.
 */
using CAMDeviceLib;
using CAMInterOpLib;
using GALDEVIO.Zaldavex.BasicCLRLib;
using System;

namespace GALDEVIO.Zaldavex.OutputWPF.ViewModel
{
    public partial class DeviceVM
    {
        #region ICAMGUIHeadPos
        public double HeadPositionXMM
        {
            get { return m_dbHeadPositionXMM; }
        }

        public bool HeadPositionXValid
        {
            get { return m_dbHeadPositionXMM != double.MaxValue; }
        }

        /// <summary>
        /// Displayed X is a separate field from HeadPositionXMM, and it is the one the X string
        /// property formats.
        /// </summary>
        public double DisplayedHeadPositionXMM
        {
            get { return m_dbDisplayedHeadPositionXMM; }
        }

        public string HeadPositionXStringWithUnitExt
        {
            get
            {
                double dbXPos = m_dbDisplayedHeadPositionXMM != double.MaxValue ? m_dbDisplayedHeadPositionXMM : m_dbDisplayedHeadPositionXMM;
                string strEx;
                if (dbXPos != double.MaxValue)
                {
                    // Example: 254.0 mm shows as "10.00" followed by the unit text in non-metric
                    // mode, and as "254.00" in metric mode.
                    double dbXV = m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric ? dbXPos : dbXPos / 25.4;
                    strEx = String.Format(new System.Globalization.CultureInfo("en-US"), "{0:0.00} {1}", dbXV, m_strUnitExtTxt);
                }
                else
                {
                    // Placeholder shown while the position is unknown.
                    strEx = "---------";
                }

                return strEx;
            }
        }

        public double HeadPositionZMM
        {
            get { return m_dbHeadPositionZMM; }
        }

        public bool HeadPositionZValid
        {
            get { return m_dbHeadPositionZMM != double.MaxValue; }
        }

        public string HeadPositionZStringWithUnitExt
        {
            get
            {
                string strEx;
                if (m_dbHeadPositionZMM != double.MaxValue)
                {
                    // Same conversion and formatting as for X, e.g. 12.7 mm becomes "0.50" in
                    // non-metric mode.
                    double dbZV = m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric ? m_dbHeadPositionZMM : m_dbHeadPositionZMM / 25.4;
                    strEx = String.Format(new System.Globalization.CultureInfo("en-US"), "{0:0.00} {1}", dbZV, m_strUnitExtTxt);
                }
                else
                {
                    strEx = "---------";
                }

                return strEx;
            }
        }

        public double HeadPositionZMillingMM
        {
            get { return m_dbHeadPositionZMillingMM; }
        }

        public bool HeadPositionZMillingValid
        {
            get { return m_dbHeadPositionZMillingMM != double.MaxValue; }
        }

        public string HeadPositionZMillingStringWithUnitExt
        {
            get
            {
                string strEx;
                if (m_dbHeadPositionZMillingMM != double.MaxValue)
                {
                    double dbZV = m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric ? m_dbHeadPositionZMillingMM : m_dbHeadPositionZMillingMM / 25.4;
                    strEx = String.Format(new System.Globalization.CultureInfo("en-US"), "{0:0.00} {1}", dbZV, m_strUnitExtTxt);
                }
                else
                {
                    strEx = "---------";
                }

                return strEx;
            }
        }

        /// <summary>
        /// Formats an X/Y pair given in mm: metric shows one decimal, otherwise both values are
        /// converted to inches with two decimals, e.g. 50.8 and 25.4 give "X:2.00 - Y:1.00". No
        /// format provider is passed, so the current culture decides the decimal separator here.
        /// </summary>
        public string GetPositionFormat(double u_dbPosX, double u_dbPosY)
        {
            string strPosPoint = "X:{0:0.0} - Y:{1:0.0} {2}";

            if (m_eUnitMode == UnitMgrLib._EUnitMode.UnitMode_Metric)
            {
                return String.Format(strPosPoint, u_dbPosX, u_dbPosY, m_strUnitExtTxt);
            }

            strPosPoint = "X:{0:0.00} - Y:{1:0.00} {2}";

            return String.Format(strPosPoint, u_dbPosX / 25.4, u_dbPosY / 25.4, m_strUnitExtTxt);
        }
        #endregion ICAMGUIHeadPos
    }
}
