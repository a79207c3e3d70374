/*
 * Derives an eight-digit machine fingerprint from WMI hardware properties. Each *Id helper asks
 * identifier for the first instance's value of one or more properties of a WMI class, and pack
 * folds the combined text into a positional checksum. FullFingerPrint joins network, board, BIOS,
 * CPU and disk values. FingerPrint instead takes the first non-empty source in its own order and
 * prefixes "9", so the two give different results on the same machine.
 */
using System;
using System.Management;

namespace MySecurity
{
    public class MachineInfo
    {
        /// <summary>
        /// Video data is used only when all five other sources are empty. Any WMI error falls back
        /// to packing a fixed generic text, so the result always comes from pack.
        /// </summary>
        public static string FullFingerPrint()
        {
            try
            {
                string fingerPrint = macId() + motherboardId() + biosId() + cpuId() + diskId();
                fingerPrint = fingerPrint.Trim();

                if (fingerPrint == "")
                {
                    fingerPrint = videoId();
                }
                if (fingerPrint == "")
                {
                    return pack("GENERIC FINGERPRINT normal");
                }
                else
                {
                    return pack(fingerPrint);
                }
            }
            catch
            {
                return pack("GENERIC FINGERPRINT exception");
            }
        }


        /// <summary>
        /// The result is nine characters: "9" plus the eight packed digits. Unlike FullFingerPrint,
        /// this method does not catch WMI exceptions.
        /// </summary>
        public static string FingerPrint()
        {
            string fingerPrint = motherboardId();
            if (fingerPrint == "")
            {
                fingerPrint = macId();
            }
            if (fingerPrint == "")
            {
                fingerPrint = biosId();
            }
            if (fingerPrint == "")
            {
                fingerPrint = cpuId();
            }
            if (fingerPrint == "")
            {
                fingerPrint = diskId();
            }
            if (fingerPrint == "")
            {
                fingerPrint = videoId();
            }
            if (fingerPrint == "")
            {
                fingerPrint = "GENERIC FINGERPRINT";
            }
            return "9" + pack(fingerPrint);
        }


        /// <summary>
        /// Returns the trimmed value from the first instance whose flag property reads "True", e.g.
        /// the first IP-enabled network adapter. Instances whose value cannot be read are skipped,
        /// and empty is returned when none match.
        /// </summary>
        static string identifier(string wmiClass, string wmiProperty, string wmiMustBeTrue)
        {
            string deviceId = "";
            System.Management.ManagementClass classCollection = new System.Management.ManagementClass(wmiClass);
            System.Management.ManagementObjectCollection tmpCollection = classCollection.GetInstances();
            foreach (System.Management.ManagementObject strt in tmpCollection)
            {
                if (strt[wmiMustBeTrue].ToString() == "True")
                {
                    if (deviceId == "")
                    {
                        //Get only the first one
                        try
                        {
                            deviceId = strt[wmiProperty].ToString();
                            break;
                        }
                        catch
                        {
                        }
                    }
                }
            }
            return deviceId.Trim();

        }

        /// <summary>
        /// Works like the overload above without the flag test. A null property value throws inside
        /// the try, so that instance is skipped and the next one is tried.
        /// </summary>
        static string identifier(string wmiClass, string wmiProperty)
        {
            string deviceId = "";
            System.Management.ManagementClass classCollection = new System.Management.ManagementClass(wmiClass);
            System.Management.ManagementObjectCollection tmpCollection = classCollection.GetInstances();
            foreach (System.Management.ManagementObject strt in tmpCollection)
            {
                if (deviceId == "")
                {
                    //Get only the first one
                    try
                    {
                        deviceId = strt[wmiProperty].ToString();
                        break;
                    }
                    catch
                    {
                    }
                }
            }
            return deviceId.Trim();

        }

        /// <summary>
        /// Clock speed is appended only when both UniqueId and ProcessorId are empty, e.g. a
        /// processor name followed by "3400" for a 3400 MHz maximum.
        /// </summary>
        static string cpuId()
        {
            //Uses first CPU identifier available in order of preference
            //Don't get all identifiers, as very time consuming
            string retVal = identifier("Win32_Processor", "UniqueId");
            if (retVal == "") //If no UniqueID, use ProcessorID
            {
                retVal = identifier("Win32_Processor", "ProcessorId");
                if (retVal == "") //If no ProcessorId, use Name
                {
                    retVal = identifier("Win32_Processor", "Name");
                    if (retVal == "") //If no Name, use Manufacturer
                    {
                        retVal = identifier("Win32_Processor", "Manufacturer");
                    }
                    //Add clock speed for extra security
                    retVal += identifier("Win32_Processor", "MaxClockSpeed");
                }
            }
            return retVal.Trim();
        }

        static string biosId()
        {
            string codeIdentifier = identifier("Win32_BIOS", "IdentificationCode");
            string biosIdentifier = identifier("Win32_BIOS", "SerialNumber");
            return codeIdentifier + biosIdentifier;
        }

        static string diskId()
        {
            return identifier("Win32_DiskDrive", "Model") + identifier("Win32_DiskDrive", "Manufacturer") + identifier("Win32_DiskDrive", "Signature");
        }

        static string motherboardId()
        {
            return identifier("Win32_BaseBoard", "Model") + identifier("Win32_BaseBoard", "Manufacturer")+ identifier("Win32_BaseBoard", "Name");
        }

        static string videoId()
        {
            //On some machines this is not working and blank is returned causing an exception
            return identifier("Win32_VideoController", "DriverVersion") + identifier("Win32_VideoController", "Name").Trim();
        }

        static string macId()
        {
            return identifier("Win32_NetworkAdapterConfiguration", "MACAddress", "IPEnabled").Trim();
        }

        /// <summary>
        /// Computes a weighted character sum: the nth character (counting from 1) is multiplied by
        /// n+1. For example, "AB" gives 65*2 + 66*3 = 328, formatted as "00000328". A total of more
        /// than eight digits keeps only its first eight. In the default unchecked context, a very
        /// long text can wrap the int to a negative value that starts with a minus sign.
        /// </summary>
        static string pack(string text)  // allow for leading zeros 
        {
            int total = 0;
            int factor = 1;
            foreach (char achar in text)
            {
                factor++;
                total += Convert.ToInt32(achar) * factor;
            }
            return total.ToString("00000000").Substring(0, 8);
        }
    }
}
