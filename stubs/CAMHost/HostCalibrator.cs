// Stand-in for the native CAM application's calibrator (CAMInterOpLib.ICalibrator, also answering as
// IEnumString): the calibration data sets (customer, calibration, device, output type, mesh, screen
// type, raster) that the data-set, customer and mesh lists of OutputWPF are read from. OutputWPF
// fetches it through the native globals library (ArionGlobals.DllGetCalibrator), which a Linux run
// cannot cross with COM objects; tests hand it over as the view models store it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.InteropServices.ComTypes;
using CAMInterOpLib;

namespace CAMHost
{
    /// <summary>One calibration data set.</summary>
    public class HostDataSet
    {
        public string Customer = string.Empty;
        public string Calibration = string.Empty;
        /// <summary>The device the data set is made for; empty for every device.</summary>
        public string DeviceName = string.Empty;
        public _ETypeOfOutputDevice TypeOfOutput = _ETypeOfOutputDevice.TypeOfOutputDevice_Both;
        public bool Quad;
        public ushort Mesh;
        public _EScreenType ScreenType = _EScreenType.ScreenType_Lack;
        public _EHalftoneMode HalftoneMode;
        public _SimpleRasterParameterStruct Raster;

        public HostDataSet Copy()
        {
            return (HostDataSet)MemberwiseClone();
        }
    }

    public class HostCalibrator : ICalibrator, IEnumString
    {
        /// <summary>The data sets; the id of a calibration is its index.</summary>
        public List<HostDataSet> DataSets { get; } = new List<HostDataSet>();

        private List<string> m_EnumNames = new List<string>();
        private int m_inEnumPos;

        private IEnumerable<HostDataSet> For(string u_strDeviceName, _ETypeOfOutputDevice u_eTypeOfOutputDevice)
        {
            return DataSets.Where(d => (string.IsNullOrEmpty(u_strDeviceName) || string.IsNullOrEmpty(d.DeviceName) || d.DeviceName == u_strDeviceName)
                && (d.TypeOfOutput == u_eTypeOfOutputDevice || d.TypeOfOutput == _ETypeOfOutputDevice.TypeOfOutputDevice_Both));
        }

        private HostDataSet Find(string u_strCustomer, string u_strCalibration)
        {
            return DataSets.FirstOrDefault(d => d.Customer == u_strCustomer && d.Calibration == u_strCalibration);
        }

        #region ICalibrator
        public void GetCalibrationId(string u_bstrCustomer, string u_bstrCalibration, out int u_pinId)
        {
            u_pinId = DataSets.IndexOf(Find(u_bstrCustomer, u_bstrCalibration));
        }

        public void GetHalftoneModeFromCalibration(uint u_uiId, ref _EHalftoneMode u_peHalftoneMode)
        {
            if (u_uiId < DataSets.Count)
            {
                u_peHalftoneMode = DataSets[(int)u_uiId].HalftoneMode;
            }
        }

        public void GetRasterStructOfCalibration(string u_bstrCustomer, string u_bstrCalibration, ref _SimpleRasterParameterStruct u_pRasterParams)
        {
            HostDataSet dataSet = Find(u_bstrCustomer, u_bstrCalibration);
            if (dataSet != null)
            {
                u_pRasterParams = dataSet.Raster;
            }
        }

        public void GetAllAvailableMeshsOfCalibrations(sbyte u_boQuad, string u_bstrDeviceName, out uint u_puiCount, out ushort[] u_pusMeshs)
        {
            u_pusMeshs = DataSets.Where(d => d.Quad == (u_boQuad != 0) && (string.IsNullOrEmpty(u_bstrDeviceName) || string.IsNullOrEmpty(d.DeviceName) || d.DeviceName == u_bstrDeviceName))
                .Select(d => d.Mesh).Distinct().OrderBy(us => us).ToArray();
            u_puiCount = (uint)u_pusMeshs.Length;
        }

        /// <summary>The enumeration (IEnumString) then lists "customer|calibration" of the matching data sets; an empty customer or device matches all.</summary>
        public void SetIEnumStringParameter(sbyte u_boQuad, ushort u_usMesh, _EScreenType u_eScreenType, string u_bstrDeviceName, string u_bstrCustomer)
        {
            m_EnumNames = DataSets.Where(d => d.Quad == (u_boQuad != 0) && d.Mesh == u_usMesh && d.ScreenType == u_eScreenType
                && (string.IsNullOrEmpty(u_bstrDeviceName) || string.IsNullOrEmpty(d.DeviceName) || d.DeviceName == u_bstrDeviceName)
                && (string.IsNullOrEmpty(u_bstrCustomer) || d.Customer == u_bstrCustomer))
                .Select(d => d.Customer + "|" + d.Calibration).ToList();
            m_inEnumPos = 0;
        }

        public void GetAllCustomersWithProdProcessesSafeArray(_ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCustomers, out uint u_puiCount, int u_inReleaseFilter, sbyte u_boHideDefaultCustomer)
        {
            GetAllCustomersWithProdProcessesAndDeviceSafeArray(string.Empty, u_eTypeOfOutputDevice, out u_pbstrCustomers, out u_puiCount, u_inReleaseFilter, u_boHideDefaultCustomer);
        }

        public void GetAllCustomersWithProdProcessesAndDeviceSafeArray(string u_bstrDeviceName, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCustomers, out uint u_puiCount, int u_inReleaseFilter, sbyte u_boHideDefaultCustomer)
        {
            u_pbstrCustomers = For(u_bstrDeviceName, u_eTypeOfOutputDevice).Select(d => d.Customer).Distinct().ToArray();
            u_puiCount = (uint)u_pbstrCustomers.Length;
        }

        public void GetAllCalibrationsOfCustomerSafeArray(string u_bstrCustomer, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCalibrations, out uint u_puiCount)
        {
            GetAllCalibrationsOfCustomerAndDeviceSafeArray(string.Empty, u_bstrCustomer, u_eTypeOfOutputDevice, out u_pbstrCalibrations, out u_puiCount);
        }

        public void GetAllCalibrationsOfCustomerAndDeviceSafeArray(string u_bstrDeviceName, string u_bstrCustomer, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCalibrations, out uint u_puiCount)
        {
            u_pbstrCalibrations = For(u_bstrDeviceName, u_eTypeOfOutputDevice).Where(d => d.Customer == u_bstrCustomer).Select(d => d.Calibration).ToArray();
            u_puiCount = (uint)u_pbstrCalibrations.Length;
        }

        public void CalibrationExists(string u_bstrCustomer, string u_bstrCalibration, out sbyte u_pboExists)
        {
            u_pboExists = Convert.ToSByte(Find(u_bstrCustomer, u_bstrCalibration) != null);
        }

        public void CopyCalibration(string u_bstrSourceCustomer, string u_bstrSourceCalibration, string u_bstrTargetCustomer, string u_bstrTargetCalibration)
        {
            HostDataSet source = Find(u_bstrSourceCustomer, u_bstrSourceCalibration);
            if (source == null)
            {
                throw new ArgumentException("no calibration " + u_bstrSourceCustomer + "|" + u_bstrSourceCalibration);
            }
            HostDataSet copy = source.Copy();
            copy.Customer = u_bstrTargetCustomer;
            copy.Calibration = u_bstrTargetCalibration;
            DataSets.Add(copy);
        }
        #endregion

        #region IEnumString
        /// <summary>S_OK (0) when all u_inCelt names were given, else S_FALSE (1).</summary>
        public int Next(int u_inCelt, string[] u_astrElt, IntPtr u_pCeltFetched)
        {
            int inFetched = 0;
            while (inFetched < u_inCelt && m_inEnumPos < m_EnumNames.Count)
            {
                u_astrElt[inFetched++] = m_EnumNames[m_inEnumPos++];
            }
            if (u_pCeltFetched != IntPtr.Zero)
            {
                Marshal.WriteInt32(u_pCeltFetched, inFetched);
            }
            return inFetched == u_inCelt ? 0 : 1;
        }

        public int Skip(int u_inCelt)
        {
            m_inEnumPos = Math.Min(m_inEnumPos + u_inCelt, m_EnumNames.Count);
            // Once the position reaches the end this gives S_FALSE (1), so skipping exactly the
            // remaining names (3 names, position 0, Skip(3)) returns 1, whereas IEnumString
            // returns S_OK when all celt elements were skipped and S_FALSE only when fewer were
            // left.
            return m_inEnumPos < m_EnumNames.Count ? 0 : 1;
        }

        public void Reset()
        {
            m_inEnumPos = 0;
        }

        public void Clone(out IEnumString u_ppEnum)
        {
            HostCalibrator clone = new HostCalibrator();
            clone.DataSets.AddRange(DataSets);
            clone.m_EnumNames = new List<string>(m_EnumNames);
            clone.m_inEnumPos = m_inEnumPos;
            u_ppEnum = clone;
        }
        #endregion
    }
}
