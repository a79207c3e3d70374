/*
 * Keeps licensing data (type, counter, machine fingerprint, key, email and expiry) in a static
 * hashtable loaded from AppStorageMachine under a fixed name, and supplies hashing and reversible
 * encryption helpers. CheckInstallOrUpgrade is meant to run first: when the stored table is empty,
 * it either seeds a trial or copies values from an older registry key. The Register methods
 * encrypt values with TripleDES and put them into the in-memory table through RegistrySetValue,
 * and nothing persists until SaveRegistry is called. The Get methods read values back and decrypt
 * them, returning empty or default values when data is missing.
 */
using System;
using System.Collections;
using System.Management;
using System.Security.Cryptography;
using System.Text;
using CustomFunctions;
using Microsoft.Win32;

namespace MySecurity
{
    public class Encryption
    {
        /// <summary>
        /// Loaded once, when the class is first used. Every Register and Get method reads and
        /// changes this same table and calls its members without a null check.
        /// </summary>
        static Hashtable rkeys = AppStorageMachine.GetHashtable(registryShortcut);
        public Encryption()
        {
        }

        /// <summary>
        /// When the table already has entries nothing happens, so repeated calls leave stored data
        /// alone. Otherwise, a missing or empty Ttype under the old key counts as a first run: a
        /// fingerprint and a three-month trial are recorded and saved. Any other case copies the
        /// old values across.
        /// </summary>
        public static void CheckInstallOrUpgrade()
        {
            if (rkeys != null && rkeys.Count > 0)
            {
                // nothing to do ... all is well
            }
            else
            {
                // check old registry and migrate

                // check if in trial mode ... and date of trial (first run) still to be established
                string sKey = "HKEY_CLASSES_ROOT\\OleExtension\\.netReg\\abg6tghK"; //production

                // Registry.GetValue returns null when the key itself is absent, and the supplied
                // empty default when only the value is missing, so both cases count as having no
                // old data.
                if ((Registry.GetValue(sKey, "Ttype", "") == null) || Registry.GetValue(sKey, "Ttype", "").ToString() == "")
                {
                    // no registry exists
                    // we should not be here, because the installer should have taken care of this - just in case
                    LogDebug.WriteLine("** First Time Install - set trial mode");
                    Encryption.RegisterMachineID();
                    // The date is written as ddMMyy, the layout GetExpiry later splits into day,
                    // month and two-digit year.
                    Encryption.RegisterExpiry(0, DateTime.Now.AddMonths(3).ToString("ddMMyy"));      // 3 month trial - free use

                    Encryption.SaveRegistry();  // v6.11
                }
                else
                {
                    // migrate licensing data to new storage
                    LogDebug.WriteLine("** Migrate licensing");

                    // Each old value is read as text, and a missing value becomes the empty
                    // default.
                    string Ttype = Registry.GetValue(sKey, "Ttype", "").ToString();
                    string ICount = Registry.GetValue(sKey, "ICount", "").ToString();
                    string MacID = Registry.GetValue(sKey, "MacID", "").ToString();
                    string Key = Registry.GetValue(sKey, "Key", "").ToString();
                    string Em = Registry.GetValue(sKey, "Em", "").ToString();
                    string Exp = Registry.GetValue(sKey, "Exp", "").ToString();

                    // Values are copied as stored, with no decryption or re-encryption, so the Get
                    // methods must be able to read them as they are.
                    rkeys.Add("Ttype", Ttype);
                    rkeys.Add("ICount", ICount);
                    rkeys.Add("MacID", MacID);
                    rkeys.Add("Key", Key);
                    rkeys.Add("Em", Em);
                    rkeys.Add("Exp", Exp);

                    SaveRegistry();  // v6.11
                }

            }

        }

        /// <summary>
        /// Name under which AppStorageMachine loads and saves the table. Because it is const, it
        /// already has its value when the static field initializer above runs.
        /// </summary>
        const string registryShortcut = "7GRf87-erw37";

        /// <summary>
        /// Looks only in the in-memory table, not the Windows registry. A missing key yields
        /// defaultValue.
        /// </summary>
        static string RegistryGetValue(string key, string defaultValue)
        {
            if (rkeys.ContainsKey(key))
            {
                return rkeys[key].ToString();
            }
            else
            {
                return defaultValue;
            }
        }

        /// <summary>
        /// Inserts or overwrites, so callers need not check for an existing key. Changes stay in
        /// memory until SaveRegistry runs.
        /// </summary>
        static void RegistrySetValue(string key, string value)
        {
            if (rkeys.ContainsKey(key))
            {
                rkeys[key] = value;
            }
            else
            {
                rkeys.Add(key, value); 
            }
        }

        /// <summary>
        /// Writes the whole table back under registryShortcut. The Register methods must be
        /// followed by this call for their changes to persist.
        /// </summary>
        public static void SaveRegistry()
        {
            AppStorageMachine.SetHashtable(registryShortcut, rkeys);
        }



        /// <summary>
        /// Produces a one-way salted hash shaped as a short code. The input is wrapped in fixed
        /// prefix and suffix text plus key, hashed with MD5 over its UTF-16 bytes, and regrouped as
        /// four groups of five uppercase hex digits. Null or empty input returns empty.
        /// </summary>
        public static string Encrypt(string cleanString, string key)  // input and output are Unicode
        {
            HashAlgorithm algorithm;
            byte[] bytValue;
            byte[] bytHash;
            string outString = "";

            if (cleanString == null || cleanString.Length == 0)
                return "";
            cleanString = "Lena" + cleanString + key + "Tomas"; // salted encrytion

            algorithm = (HashAlgorithm)CryptoConfig.CreateFromName("MD5");
            // Create an encoding object to ensure we are 
            // using the correct type of encoding.

            bytValue = new UnicodeEncoding().GetBytes(cleanString);

            // Compute the Hash.  This returns an array of Bytes.
            bytHash = algorithm.ComputeHash(bytValue);

            // BitConverter gives two-digit pairs separated by dashes, e.g. "0A-1B-2C-...", so byte
            // n's digits start at position 3n.
            outString = BitConverter.ToString(bytHash);


            // Takes the hex digits of the first ten bytes (20 of the 32) and regroups them
            // 5-5-5-5. For example, bytes 0A 1B 2C 3D 4E give "0A1B2-C3D4E-...". The result is
            // always 23 characters.
            return outString.Substring(0, 2) + outString.Substring(3, 2) + outString.Substring(6, 1) + "-" +
                outString.Substring(7, 1) + outString.Substring(9, 2) + outString.Substring(12, 2) + "-" +
                outString.Substring(15, 2) + outString.Substring(18, 2) + outString.Substring(21, 1) + "-" +
                outString.Substring(22, 1) + outString.Substring(24, 2) + outString.Substring(27, 2);

        }
        /// <summary>
        /// Encrypts UTF-8 text with TripleDES in ECB mode with PKCS7 padding and returns Base64;
        /// TwoWayDecrypt reverses it. The key's UTF-8 bytes must form a valid TripleDES key length
        /// (16 or 24 bytes), or setting Key throws. Null or empty input returns empty.
        /// </summary>
        public static string TwoWayEncrypt(string input, string key)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            // Get the bytes of the string
            byte[] bytesBuff = Encoding.UTF8.GetBytes(input);

            TripleDESCryptoServiceProvider encryptor = new TripleDESCryptoServiceProvider();
            encryptor.Key = Encoding.UTF8.GetBytes(key);
            // ECB uses no IV, so the same input and key always give the same ciphertext, and
            // decryption needs only the key.
            encryptor.Mode = CipherMode.ECB;
            encryptor.Padding = PaddingMode.PKCS7;

            byte[] enc = encryptor.CreateEncryptor().TransformFinalBlock(bytesBuff, 0, bytesBuff.Length);
            encryptor.Clear();

            return Convert.ToBase64String(enc, 0, enc.Length);
        }
        /// <summary>
        /// Must use the same key and settings as TwoWayEncrypt. Empty input returns empty, which is
        /// why GetMachineID yields empty when no fingerprint is stored. Malformed Base64 or a wrong
        /// key throws instead of returning.
        /// </summary>
        public static string TwoWayDecrypt(string input, string key)
        {
            if (string.IsNullOrEmpty(input))
                return "";

            byte[] enc = Convert.FromBase64String(input);
            TripleDESCryptoServiceProvider cryptic = new TripleDESCryptoServiceProvider();
            cryptic.Key = Encoding.UTF8.GetBytes(key);
            cryptic.Mode = CipherMode.ECB;
            cryptic.Padding = PaddingMode.PKCS7;
            byte[] result = cryptic.CreateDecryptor().TransformFinalBlock(enc, 0, enc.Length);

            cryptic.Clear();

            return Encoding.UTF8.GetString(result);
        }






        static long hextolong(string hex1)
        {
            // Parses hex digits without a 0x prefix, e.g. "FF" gives 255. Invalid digits throw
            // FormatException.
            return long.Parse(hex1, System.Globalization.NumberStyles.AllowHexSpecifier);
        }
        static int hextoint(string hex1)
        {
            return int.Parse(hex1,System.Globalization.NumberStyles.AllowHexSpecifier);
        }
        static string inttohex(int intval)    //a little clunky, but will have to do - .Net 2
        {
            // Uppercase hex with no leading zeros, e.g. 255 gives "FF".
            return intval.ToString("X");
        }
        static string longtohex(long longval)
        {
            return longval.ToString("X");
        }

        /// <summary>
        /// Resets ICount to "0". The encrypted fingerprint is stored only when none exists yet, so
        /// this method never replaces an existing MacID.
        /// </summary>
        public static void RegisterMachineID()
        {
            RegistrySetValue("ICount", "0");

            if (RegistryGetValue("MacID", "").ToString() == "")
            {
                // store installation fingerprint
                string sMacId = MachineInfo.FullFingerPrint();
                sMacId = Encryption.TwoWayEncrypt(sMacId, "KEY_PLACEHOLDER_24CHARS!");

                RegistrySetValue("MacID", sMacId);
            }

        }

        /// <summary>
        /// Type 0 sets a trial only when no expiry is stored yet, so it cannot extend an existing
        /// expiry. Types 1 and 2 store expDate as given, and any larger type stores "311299", which
        /// GetExpiry parses as day 31, month 12, year 2099. Negative types change only ICount.
        /// Ttype keeps the type as text, which GetTrialMode compares with "0".
        /// </summary>
        public static void RegisterExpiry(int expType,string expDate)
        {
            // Set on every call, even when neither branch below changes the expiry.
            RegistrySetValue("ICount", "1");

            // parameters: 0 = permanent trial, 1 = buy, 2 = renew, other = unlimited

            string olderExpDate = RegistryGetValue("Exp", "").ToString();

            if (expType == 0 && olderExpDate == "")
            {
                // trial (normal trial only)
                string sExpDate = expDate;
                sExpDate = Encryption.TwoWayEncrypt(sExpDate, "KEY_PLACEHOLDER_24CHARS!");

                RegistrySetValue("Exp", sExpDate);
                RegistrySetValue("Ttype", "0");
            }
            else if (expType > 0)
            {
                string newExpDate;
                if (expType == 1)
                {
                    newExpDate = expDate;
                }
                else if (expType == 2)
                {
                    newExpDate = expDate;
                }
                else
                {
                    newExpDate = "311299";  // unlimited licence
                }
                string sExpDate = Encryption.TwoWayEncrypt(newExpDate, "KEY_PLACEHOLDER_24CHARS!");

                RegistrySetValue("Exp", sExpDate);
                RegistrySetValue("Ttype", expType.ToString());
            }

        }

        public static void RegisterKey(string LicKey)
        {
            RegistrySetValue("ICount", "0");

            // A null or empty key is stored as empty text, because TwoWayEncrypt returns empty for
            // it.
            string LicKeyCrypt = Encryption.TwoWayEncrypt(LicKey, "KEY_PLACEHOLDER_24CHARS!");
            
            RegistrySetValue("Key", LicKeyCrypt);
        }

        public static void RegisterEmail(string email)
        {
            RegistrySetValue("ICount", "0");

            string emailcrypt = Encryption.TwoWayEncrypt(email, "KEY_PLACEHOLDER_24CHARS!");
            RegistrySetValue("Em", emailcrypt);
        }

        /// <summary>
        /// An empty stored value returns empty at once. Otherwise the value is decrypted, and a
        /// corrupted value throws to the caller because nothing here catches it.
        /// </summary>
        public static string GetKey() // pass through unencryption service
        {
            string keyStr = RegistryGetValue("Key", "").ToString();
            if (keyStr == "")
            {
                return "";
            }
            return Encryption.TwoWayDecrypt(keyStr, "KEY_PLACEHOLDER_24CHARS!");
        }
        public static string GetEmail() // pass through unencryption service
        {
            string keyStr = RegistryGetValue("Em", "").ToString();
            if (keyStr == "")
            {
                return "";
            }
            return Encryption.TwoWayDecrypt(keyStr, "KEY_PLACEHOLDER_24CHARS!");
        }
        public static string GetMachineID()
        {
            return Encryption.TwoWayDecrypt(RegistryGetValue("MacID", "").ToString(), "KEY_PLACEHOLDER_24CHARS!");
        }
        /// <summary>
        /// Returns the decrypted ddMMyy text. It returns empty when no expiry is stored or
        /// decryption fails, because the catch swallows every error, including the one thrown
        /// deliberately below.
        /// </summary>
        public static string GetExpiryString()
        {
            try
            {
                String ss = RegistryGetValue("Exp", "").ToString();
                if (ss == "") // cannot be an empty field 
                {
                    throw new Exception("no expiry!");
                }
                return Encryption.TwoWayDecrypt(ss, "KEY_PLACEHOLDER_24CHARS!");
            }
            catch
            {
                return "";
            }
        }
        /// <summary>
        /// Parses decrypted ddMMyy text, e.g. "050424" gives day 5, month 4, year 2024. Missing,
        /// undecryptable or malformed values all return DateTime.MinValue.
        /// </summary>
        public static DateTime GetExpiry()
        {
            try
            {
                String ss = RegistryGetValue("Exp", "").ToString();
                if (ss == "") // cannot be an empty field 
                {
                    throw new Exception("no expiry!");
                }
                string dd = Encryption.TwoWayDecrypt(ss, "KEY_PLACEHOLDER_24CHARS!");

                string sDay = dd.Substring(0, 2);
                string sMonth = dd.Substring(2, 2);
                string sYear = dd.Substring(4, 2);

                // Two-digit years always map into 2000 to 2099.
                return new DateTime(2000 + int.Parse(sYear), int.Parse(sMonth), int.Parse(sDay));
            }
            catch
            {
                return DateTime.MinValue;
            }
        }

        /// <summary>
        /// Returns true only when Ttype is exactly "0". A missing Ttype reads as empty text and so
        /// returns false.
        /// </summary>
        public static bool GetTrialMode()
        {
            try
            {
                if (RegistryGetValue("Ttype", "").ToString() == "0")
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            catch
            {
                return true;  // errors refer to trial mode
            }
        }


        // --------------------------------------------------------

        public static string MD5(string password)
        {
            // Gets bytes through Encoding.Default, which depends on platform and system settings,
            // so the same text can hash differently on different machines. Unlike Encrypt, there
            // is no salt, and the full 16-byte hash is returned as 32 lowercase hex digits.
            byte[] textBytes = System.Text.Encoding.Default.GetBytes(password);
            try
            {
                var cryptHandler = new MD5CryptoServiceProvider();
                var hash = cryptHandler.ComputeHash(textBytes);
                var ret = "";
                foreach (var a in hash)
                {
                    // Pads single-digit bytes, e.g. 10 becomes "0a" rather than "a", so every byte
                    // adds exactly two characters.
                    if (a < 16)
                        ret += "0" + a.ToString("x");
                    else
                        ret += a.ToString("x");
                }
                return ret;
            }
            catch
            {
                throw;
            }
        }
    }
}
