using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Calvirix.Util.License3
{
    /// <summary>
    /// One product's licence, kept in its licence file. It is valid when its key, which the
    /// licence server encrypts from the licensed fields, matches them and the hardware ID is this
    /// PC's; its subscription is active while today lies between its start and end dates.
    /// </summary>
    public class LicenseInfo
    {
        const string _DateFormat = "yyyy-MM-dd";

        public CalvirixProductKind Product { get; set; }
        public int ProductID { get { return (int)Product; } }
        public string ProductName { get { return CalvirixProduct.Name(Product); } }
        public bool Valid { get; set; }
        public string Error { get; set; }
        public string Email { get; set; }
        public string Company { get; set; }
        public string LicenseKey { get; set; }
        public string HardwareID { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime EndDate { get; set; }
        public bool SubscriptionActive { get; set; }

        public LicenseInfo(CalvirixProductKind ProductKind)
        {
            Product = ProductKind;
        }

        /// <summary>
        /// Never throws: a missing or broken file gives a licence that is not valid, with Error set.
        /// </summary>
        public static LicenseInfo Read(CalvirixProductKind ProductKind)
        {
            return ForProduct(ReadAndCheckSubscription(LicenseFile.FQN(ProductKind)), ProductKind);
        }

        /// <summary>
        /// The console's licence file License-n.lic beside the program.
        /// </summary>
        public static LicenseInfo ReadConsoleLicense(CalvirixProductKind ProductKind)
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, LicenseFile.FileName(ProductKind));
            return ForProduct(Read(file), ProductKind);
        }

        internal static LicenseInfo ReadAndCheckSubscription(string LicFile)
        {
            LicenseInfo li = Read(LicFile);
            li.SubscriptionActive = li.Valid && li.StartDate <= DateTime.Now && DateTime.Now < li.EndDate.Date.AddDays(1);
            return li;
        }

        internal static LicenseInfo Read(string LicFile)
        {
            LicenseInfo li = new LicenseInfo(default(CalvirixProductKind));
            try
            {
                var dict = LicenseFile.Read(LicFile);
                li.Product = (CalvirixProductKind)int.Parse(dict["Product"]);
                li.Email = dict["Email"];
                li.Company = dict["Company"];
                li.StartDate = DateTime.ParseExact(dict["StartDate"], _DateFormat, CultureInfo.InvariantCulture);
                li.EndDate = DateTime.ParseExact(dict["EndDate"], _DateFormat, CultureInfo.InvariantCulture);
                li.HardwareID = dict["HardwareID"];
                li.LicenseKey = dict["LicenseKey"];
                if (li.HardwareID != LicenseCode.PcHardwareID())
                    li.Error = "License is for another PC.";
                else if (!KeyMatches(li))
                    li.Error = "Invalid license key.";
                li.Valid = li.Error == null;
            }
            catch (Exception ex)
            {
                li.Error = ex.Message;
            }
            return li;
        }

        internal static void Write(CalvirixProductKind ProductKind, string Email, string Company, DateTime StartDate, DateTime EndDate, string HardwareID, string LicenseKey)
        {
            var dict = new Dictionary<string, string>
            {
                { "Product", ((int)ProductKind).ToString() },
                { "Email", Email },
                { "Company", Company },
                { "StartDate", StartDate.ToString(_DateFormat, CultureInfo.InvariantCulture) },
                { "EndDate", EndDate.ToString(_DateFormat, CultureInfo.InvariantCulture) },
                { "HardwareID", HardwareID },
                { "LicenseKey", LicenseKey },
            };
            LicenseFile.Write(LicenseFile.FQN(ProductKind), dict);
        }

        /// <summary>
        /// The key decrypts to the product, e-mail, dates and hardware ID it was issued for.
        /// </summary>
        static bool KeyMatches(LicenseInfo li)
        {
            string licensed = string.Join("|", li.ProductID, li.Email, li.StartDate.ToString(_DateFormat, CultureInfo.InvariantCulture),
                li.EndDate.ToString(_DateFormat, CultureInfo.InvariantCulture), li.HardwareID);
            try
            {
                return !string.IsNullOrEmpty(li.LicenseKey) && Cripto.Decrypt(li.LicenseKey) == licensed;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// A licence read for a product stands for that product; one issued for another is not valid.
        /// </summary>
        static LicenseInfo ForProduct(LicenseInfo li, CalvirixProductKind ProductKind)
        {
            if (li.Valid && li.Product != ProductKind)
            {
                li.Error = "License is for " + li.ProductName + ".";
                li.Valid = li.SubscriptionActive = false;
            }
            li.Product = ProductKind;
            return li;
        }
    }
}
