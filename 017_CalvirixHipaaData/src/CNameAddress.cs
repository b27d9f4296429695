/*
 * Builds a flat name, address and demographic record from an EDI loop node by reading the NM1, N3,
 * N4 and DMG segments under it, and formats the name and address for display. The node constructor
 * first resets every string to empty and Sex to Unknown, then overwrites fields only for segments
 * that are found. A segment that is absent therefore leaves blanks rather than nulls. The
 * parameterless constructor and a null node leave all properties unset.
 */
using System;
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data
{
    /// <summary>
    /// parsed out loop2100 fields
    /// </summary>
    public class CNameAddress
    {
        /* Populate this using segment XPATH candidates in order: LOOP_2100'A',LOOP_2100'B',LOOP_2100'C'
        Last Name      NM1 | NM103
        First Name     NM1 | NM104
        MI:            NM1 | NM105
        Address        N3  | N301
        City           N4  | N401
        State          N4  | N402
        Zip            N4  | N403
        DOB            DMG | DMG02
        Gender         DMG | DMG03  M,F,U
         */

        public string LastName { get; set; }
        public string FirstName { get; set; }
        public string MiddleInitial { get; set; } 
        public string Address { get; set; }
        public string City { get; set; }           
        public string State { get; set; }
        public string Zip { get; set; }
        public EDIdate DOB { get; set; }
        public Gender Sex { get; set; }
        public string NamePrefix { get; set; }
        public string NameSuffix { get; set; }
        public string Telephone { get; set; }
        public string EmployerOrSchool { get; set; }
        public string IDQualifier { get; set; }
        public string IdentificationCode { get; set; }
        
        public CNameAddress()
        { }
        public CNameAddress(clsNodeD ndRoot)
        {
            // A null node returns before any default is assigned, so every property stays null or
            // default, just as with the parameterless constructor.
            if (ndRoot == null) return;

            // Empty defaults let FullName, FullAddress and ToString concatenate and read Length
            // without null checks when a segment is missing.
            LastName = "";
            FirstName = "";
            MiddleInitial = "";
            NamePrefix = "";
            NameSuffix = "";
            Address = "";
            City = "";
            State = "";
            Zip = "";
            // DOB stays null unless a DMG segment is found, so callers must check it before use.
            DOB = null;
            Sex = Gender.Unknown;
            Telephone = "";
            EmployerOrSchool = "";
            IDQualifier = "";
            IdentificationCode = "";

            clsNodeD nd;
            // Besides the name parts listed above, NM108 and NM109 supply the ID qualifier and
            // code. NamePrefix, NameSuffix, Telephone and EmployerOrSchool are only set to empty
            // here.
            if ((nd = CUtil.LocateSegment(ndRoot, "NM1")) != null)
            {
                LastName = CUtil.GetDE(nd, 3);
                FirstName = CUtil.GetDE(nd, 4);
                MiddleInitial = CUtil.GetDE(nd, 5);
                IDQualifier = CUtil.GetDE(nd, 8);
                IdentificationCode = CUtil.GetDE(nd, 9);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "N3")) != null)
            {
                Address = CUtil.GetDE(nd, 1);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "N4")) != null)
            {
                City = CUtil.GetDE(nd, 1);
                State = CUtil.GetDE(nd, 2);
                Zip = CUtil.GetDE(nd, 3);
            }
            if ((nd = CUtil.LocateSegment(ndRoot, "DMG")) != null)
            {
                DOB = new EDIdate(CUtil.GetDE(nd, 2));
                // Uppercasing lets "m" and "f" match too; any other value, including an empty one,
                // maps to Unknown.
                string sGender = CUtil.GetDE(nd, 3).ToUpper();
                if (sGender == "M")
                    Sex = Gender.Male;
                else if (sGender == "F")
                    Sex = Gender.Female;
                else
                    Sex = Gender.Unknown;
            }
        }
        #region get attributes
        /// <summary>
        /// Prepends each non-empty part to the last name, e.g. First "JOHN", MI "Q", Last "DOE"
        /// gives "JOHN Q DOE", and without the MI gives "JOHN DOE". Prefix and suffix are not
        /// included.
        /// </summary>
        public string FullName
        {
            get
            {
                string s = LastName;
                if (!string.IsNullOrEmpty(MiddleInitial))
                    s = MiddleInitial + " " + s;
                if (!string.IsNullOrEmpty(FirstName))
                    s = FirstName + " " + s;
                return s;
            }
        } 
        /// <summary>
        /// Requires Address, City and Zip to be non-null, because it reads their Length. For
        /// example, "1 MAIN ST", "TOWN", "ST", "12345" gives "1 MAIN ST, TOWN, ST 12345".
        /// </summary>
        public string FullAddress
        {
            get
            {
                string s = Address;
                if (s.Length > 0)
                    s = s + ", ";
                s = s + City;
                if (City.Length > 0)
                    s = s + ", ";
                s = s + State;
                if (Zip.Length > 0)
                    s = s + " " + Zip;
                return s.Trim();
            }
        }
        #endregion

        /// <summary>
        /// Uses the first and last name only; the Trim drops the leading space when the last name
        /// is empty.
        /// </summary>
        public override string ToString()
        {

            string s = LastName;
            if (!string.IsNullOrEmpty(FirstName))
                s = FirstName + " " + s;
            return s.Trim();
        }

    }
}
