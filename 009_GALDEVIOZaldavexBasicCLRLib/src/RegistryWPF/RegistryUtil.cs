/*
 * Builds a drive's display label in the form "name (X:)". Local drives use their volume label.
 * Network drives are resolved through WMI and the current user's Explorer MountPoints2 registry
 * key, then kept in a static cache keyed by drive name, so later calls for that drive skip WMI and
 * the registry.
 */
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;

namespace GALDEVIO.Zaldavex.BasicCLRLib.RegistryWPF
{
    public class RegistryUtil
    {

        /// <summary>
        /// Shared by all callers for the life of the process. Only network drive results are
        /// stored, and an entry is never refreshed once added.
        /// </summary>
        public static readonly Dictionary<string, string> m_sCachedDriveLabelsDictionary = new Dictionary<string, string> ();

        #region STATIC METHODES

        public static string GetDriveLabel(DriveInfo drv)
        {         
            string strDriveLabel, sLabelInDrive;
            string strDriveNetWWorkName = "";

            // drv.Name such as D:\ gives "D:", so this is "(D:)". A volume labelled Data becomes
            // "Data (D:)", an empty label gives "Local Disk (D:)", and a drive that is not ready
            // shows its DriveType name instead.
            strDriveLabel = "(" + drv.Name.Substring(0, 2) + ")";
            if (drv.DriveType != System.IO.DriveType.Network)
            {
                sLabelInDrive = (drv.IsReady) ? drv.VolumeLabel : drv.DriveType.ToString();
                return ((string.IsNullOrEmpty(sLabelInDrive)) ? "Local Disk" : sLabelInDrive) + " " + strDriveLabel;
            }
            if (m_sCachedDriveLabelsDictionary.TryGetValue(drv.Name, out sLabelInDrive))
            {
                return sLabelInDrive;
            }

            try
            {
                // Asks WMI for the remote path mapped to this drive letter. A ManagementException
                // leaves the name empty, which leads to caching just the bare "(X:)" label.
                System.Management.ManagementObjectSearcher oMOS = new System.Management.ManagementObjectSearcher(@"root\CIMV2", "SELECT ProviderName FROM Win32_LogicalDisk WHERE Name=\"" + drv.Name.Substring(0, 2) + "\"");
                foreach (System.Management.ManagementObject oItem in oMOS.Get())
                {
                    if (oItem == null)
                    {
                        continue;
                    }
                    if (oItem["ProviderName"] != null)
                    {
                        strDriveNetWWorkName = oItem["ProviderName"].ToString();
                        break;
                    }
                }
            }
            catch (System.Management.ManagementException)
            {
                strDriveNetWWorkName = "";
            }
            if (strDriveNetWWorkName != "")
            {
                // A provider path such as \\host\share becomes ##host#share, which is used as the
                // MountPoints2 subkey name. GetValue yields null when that key is missing and the
                // "" default when the value is missing, and IsNullOrEmpty covers both.
                strDriveNetWWorkName = strDriveNetWWorkName.Replace(@"\", "#");
                sLabelInDrive = (string)Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Windows\CurrentVersion\Explorer\MountPoints2\" + strDriveNetWWorkName, "_LabelFromReg", "");
                if (string.IsNullOrEmpty(sLabelInDrive))
                {
                    // Falls back to the text after the last '#', so ##host#share is labelled
                    // "share".
                    sLabelInDrive = strDriveNetWWorkName.Substring(strDriveNetWWorkName.LastIndexOf("#") + 1);
                }
                string sDriveFullLabel = sLabelInDrive + " " + strDriveLabel;
                m_sCachedDriveLabelsDictionary.Add(drv.Name, sDriveFullLabel);
                return sDriveFullLabel;
            }
            m_sCachedDriveLabelsDictionary.Add(drv.Name, strDriveLabel);
            return strDriveLabel;
        }
     
        #endregion // STATIC METHODES
    };
}
