// Stands in for the calibrator of the machine software (CAMInterOpLib.ICalibrator, which the native ArionGlobals.dll
// hands out through DllGetCalibrator; there is no COM here). It keeps the production calibrations set on it with
// AddCalibration in memory and answers the front end's queries from them: customers, calibrations of a customer,
// ids, raster data, halftone modes, existence and copies. The mesh enumeration (IEnumString) is not kept.
using System;
using System.Collections.Generic;
using System.Linq;
using CAMInterOpLib;

namespace CalibrationLib
{
	public class Calibrator : ICalibrator
	{
		/// <summary>One production calibration of a customer, for a device (empty: any) and output device type.</summary>
		public class Calibration
		{
			public string Customer;
			public string Name;
			public string DeviceName = "";
			public _ETypeOfOutputDevice TypeOfOutputDevice = _ETypeOfOutputDevice.TypeOfOutputDevice_Both;
			public _EHalftoneMode HalftoneMode;
			public _SimpleRasterParameterStruct Raster;
		}

		private readonly List<Calibration> m_lstCalibrations = new List<Calibration>();

		public Calibration AddCalibration(string u_strCustomer, string u_strName, _SimpleRasterParameterStruct u_Raster)
		{
			Calibration calibration = new Calibration { Customer = u_strCustomer, Name = u_strName, Raster = u_Raster };
			m_lstCalibrations.Add(calibration);
			return calibration;
		}

		private Calibration Find(string u_strCustomer, string u_strCalibration)
		{
			Calibration calibration = m_lstCalibrations.FirstOrDefault(c => c.Customer == u_strCustomer && c.Name == u_strCalibration);
			if (calibration == null)
				throw new ArgumentException("no calibration " + u_strCustomer + "|" + u_strCalibration);
			return calibration;
		}

		/// <summary>Both stands for either type; an empty device name for any device.</summary>
		private IEnumerable<Calibration> Select(string u_strDeviceName, _ETypeOfOutputDevice u_eType)
		{
			return m_lstCalibrations.Where(c => (u_eType == _ETypeOfOutputDevice.TypeOfOutputDevice_Both || c.TypeOfOutputDevice == _ETypeOfOutputDevice.TypeOfOutputDevice_Both || c.TypeOfOutputDevice == u_eType)
				&& (string.IsNullOrEmpty(u_strDeviceName) || c.DeviceName == "" || c.DeviceName == u_strDeviceName));
		}

		public void GetCalibrationId(string u_bstrCustomer, string u_bstrCalibration, out int u_pinId)
		{
			u_pinId = m_lstCalibrations.IndexOf(Find(u_bstrCustomer, u_bstrCalibration));
		}

		public void GetHalftoneModeFromCalibration(uint u_uiId, ref _EHalftoneMode u_peHalftoneMode)
		{
			u_peHalftoneMode = m_lstCalibrations[(int)u_uiId].HalftoneMode;
		}

		public void GetRasterStructOfCalibration(string u_bstrCustomer, string u_bstrCalibration, ref _SimpleRasterParameterStruct u_pRasterParams)
		{
			u_pRasterParams = Find(u_bstrCustomer, u_bstrCalibration).Raster;
		}

		public void GetAllAvailableMeshsOfCalibrations(sbyte u_boQuad, string u_bstrDeviceName, out uint u_puiCount, out ushort[] u_pusMeshs)
		{
			u_pusMeshs = Select(u_bstrDeviceName, _ETypeOfOutputDevice.TypeOfOutputDevice_Both).Select(c => c.Raster.usMesh).Distinct().OrderBy(m => m).ToArray();
			u_puiCount = (uint)u_pusMeshs.Length;
		}

		public void SetIEnumStringParameter(sbyte u_boQuad, ushort u_usMesh, _EScreenType u_eScreenType, string u_bstrDeviceName, string u_bstrCustomer)
		{
		}

		public void GetAllCustomersWithProdProcessesSafeArray(_ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCustomers, out uint u_puiCount, int u_inReleaseFilter, sbyte u_boHideDefaultCustomer)
		{
			GetAllCustomersWithProdProcessesAndDeviceSafeArray("", u_eTypeOfOutputDevice, out u_pbstrCustomers, out u_puiCount, u_inReleaseFilter, u_boHideDefaultCustomer);
		}

		/// <summary>The customers of the calibrations kept; the default customer is left out when asked.</summary>
		public void GetAllCustomersWithProdProcessesAndDeviceSafeArray(string u_bstrDeviceName, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCustomers, out uint u_puiCount, int u_inReleaseFilter, sbyte u_boHideDefaultCustomer)
		{
			u_pbstrCustomers = Select(u_bstrDeviceName, u_eTypeOfOutputDevice).Select(c => c.Customer).Distinct()
				.Where(c => u_boHideDefaultCustomer == 0 || c != "default").ToArray();
			u_puiCount = (uint)u_pbstrCustomers.Length;
		}

		public void GetAllCalibrationsOfCustomerSafeArray(string u_bstrCustomer, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCalibrations, out uint u_puiCount)
		{
			GetAllCalibrationsOfCustomerAndDeviceSafeArray("", u_bstrCustomer, u_eTypeOfOutputDevice, out u_pbstrCalibrations, out u_puiCount);
		}

		public void GetAllCalibrationsOfCustomerAndDeviceSafeArray(string u_bstrDeviceName, string u_bstrCustomer, _ETypeOfOutputDevice u_eTypeOfOutputDevice, out string[] u_pbstrCalibrations, out uint u_puiCount)
		{
			u_pbstrCalibrations = Select(u_bstrDeviceName, u_eTypeOfOutputDevice).Where(c => c.Customer == u_bstrCustomer).Select(c => c.Name).ToArray();
			u_puiCount = (uint)u_pbstrCalibrations.Length;
		}

		public void CalibrationExists(string u_bstrCustomer, string u_bstrCalibration, out sbyte u_pboExists)
		{
			u_pboExists = (sbyte)(m_lstCalibrations.Any(c => c.Customer == u_bstrCustomer && c.Name == u_bstrCalibration) ? 1 : 0);
		}

		public void CopyCalibration(string u_bstrSourceCustomer, string u_bstrSourceCalibration, string u_bstrTargetCustomer, string u_bstrTargetCalibration)
		{
			Calibration source = Find(u_bstrSourceCustomer, u_bstrSourceCalibration);
			m_lstCalibrations.Add(new Calibration { Customer = u_bstrTargetCustomer, Name = u_bstrTargetCalibration, DeviceName = source.DeviceName,
				TypeOfOutputDevice = source.TypeOfOutputDevice, HalftoneMode = source.HalftoneMode, Raster = source.Raster });
		}
	}
}
