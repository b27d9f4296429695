/*
 * Stores and reads per-product license data in the current user's registry hive. Each product has
 * its own subkey beneath a fixed company key, named by a fixed prefix followed by the product
 * number. The read methods open both keys read-only and return null for anything missing. The
 * write method goes through GetProductRegistry, which opens or creates both keys with write access
 * and hands back only the product subkey. Every value is written as a string and trimmed on read.
 */
using System;
using System.Linq;
using System.Management;
using Microsoft.Win32;

namespace Calvirix.Util
{
    /// <summary>
    /// Manages the registry for application's license key and user info
    /// </summary>
    internal static class LicenseCodeRegistry
    {
        /// <summary>
        /// Parent key under HKEY_CURRENT_USER; every product subkey is placed beneath it.
        /// </summary>
        const string _CompanyKey = @"Software\GarviRio";
        /// <summary>
        /// Joined with the product number to name the subkey, so product 3 uses this prefix
        /// followed by "3".
        /// </summary>
        const string _ProductPrefix = @"HIPAA";
        const string _LicenseKeyName = @"LicenseKey";
        const string _MachineKeyName = @"HardwareID";
        const string _LicenseeEmailName = @"Email";
        const string _LicenseeCompanyName = @"Company";

        /// <summary>
        /// Reads the license key from registry
        /// </summary>
        /// <param name="productId">ID of the product, it is used in the registry path</param>
        /// <returns>License key</returns>
        static string ReadLicenseKeyFromRegistry(int productId)
        {
            // Stays null when the company key, the product subkey or the value is absent, so
            // callers cannot tell these cases apart.
            string ret = null;
            using (RegistryKey productRegistry  = Registry.CurrentUser.OpenSubKey(_CompanyKey, false))
            {
                if (productRegistry != null)
                {
                    string productKeyName = _ProductPrefix + productId;
                    using (RegistryKey currentUser = productRegistry.OpenSubKey(productKeyName, false))
                    {
                        if (currentUser != null)
                        {
                            object key = currentUser.GetValue(_LicenseKeyName);
                            // Any stored value kind is turned into text by ToString, then
                            // surrounding whitespace is removed.
                            if (key != null) ret = key.ToString().Trim();
                        }
                    }
                }
            }
            return (ret);
        }

        /// <summary>
        /// Reads the information of the registered user
        /// </summary>
        static void ReadLicenseInfoFromRegistry(int productId, out string email, out string company, out string licenseKey, out string hardwareID)
        {
            // Out parameters must be assigned on every path, including when the keys do not exist,
            // so all four start as null.
            email = null;
            company = null;
            licenseKey = null;
            hardwareID = null;

            using (RegistryKey productRegistry = Registry.CurrentUser.OpenSubKey(_CompanyKey, false))
            {
                if (productRegistry != null)
                {
                    string productKeyName = _ProductPrefix + productId;
                    using (RegistryKey currentUser = productRegistry.OpenSubKey(productKeyName, false))
                    {
                        if (currentUser != null)
                        {
                            // The same local is reused for each value; a missing value leaves its
                            // out parameter null without affecting the others.
                            object data = currentUser.GetValue(_LicenseeEmailName);
                            if (data != null) email = data.ToString().Trim();
                            data = currentUser.GetValue(_LicenseeCompanyName);
                            if (data != null) company = data.ToString().Trim();
                            data = currentUser.GetValue(_LicenseKeyName);
                            if (data != null) licenseKey = data.ToString().Trim();
                            data = currentUser.GetValue(_MachineKeyName);
                            if (data != null) hardwareID = data.ToString().Trim();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Saves the licensee's info into registry
        /// </summary>
        static void WriteLicenseInfo2Registry(int productId, string hardwareID, string licenseKey, string email, string company)
        {
            try
            {
                using (RegistryKey currentUser = GetProductRegistry(productId))
                {
                    if (currentUser != null)
                    {
                        // Values are written one by one, so if any SetValue throws, for example on
                        // a null argument, the remaining writes are skipped while earlier ones
                        // stay saved. The catch below keeps such a failure from reaching the
                        // caller.
                        currentUser.SetValue(_LicenseeEmailName, email, RegistryValueKind.String);
                        currentUser.SetValue(_LicenseeCompanyName, company, RegistryValueKind.String);
                        currentUser.SetValue(_LicenseKeyName, licenseKey, RegistryValueKind.String);
                        currentUser.SetValue(_MachineKeyName, hardwareID, RegistryValueKind.String);
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        static RegistryKey GetProductRegistry(int productId)
        {
            RegistryKey productRegistry = null;
            RegistryKey currentUser = null;
            try
            {
                // Opened with write access because a new product subkey may have to be created
                // under it.
                productRegistry = Registry.CurrentUser.OpenSubKey(_CompanyKey, true);
                if (productRegistry == null)
                {
                    productRegistry = Registry.CurrentUser.CreateSubKey(_CompanyKey);
                }
                string productKeyName = _ProductPrefix + productId;
                currentUser = productRegistry.OpenSubKey(productKeyName, true);
                if (currentUser == null)
                {
                    // ReadWriteSubTree lets the returned key accept the later SetValue calls
                    // without further permission checks.
                    currentUser = productRegistry.CreateSubKey(productKeyName, RegistryKeyPermissionCheck.ReadWriteSubTree);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
            finally
            {
                // Only the parent is closed here; the returned product subkey remains open and the
                // caller must dispose it, as WriteLicenseInfo2Registry does with its using block.
                if (productRegistry != null) productRegistry.Close();
            }

            return currentUser;
        }
    }
}
