/*
 * Reads the NM1 segment under a loop node into identifier, entity type, name parts and ID code,
 * and formats them for display. EntityNameAddress extends it with address data. A null node leaves
 * LastName null, and a node without NM1 leaves it empty. In both cases FullName and FullNameAndID
 * return an empty string.
 */
using Calvirix.Edi.Bin;
namespace Calvirix.Hipaa.Data
{
    public class EntityName
    {
        // could of been insured/group/patient/resub
        public string Identifier { get; set; }
        public string EntityType { get; set; }                  // 1/2 3/4
        public string LastName { get; set; }                    // NM103/102
        public string FirstName { get; set; }                   // NM104
        public string MiddleName { get; set; }                 // NM105
        public string CodeQualifier { get; set; }                 // NM108
        public string Code { get; set; }                        // NM109
        public EntityName(clsNodeD ndRoot)
        {
            // LastName separates the two empty cases: null means no node, and "" means a node
            // without NM1. Every other field stays null in both cases.
            LastName = null;
            if (ndRoot == null) return;


              LastName = "";
            clsNodeD nd;
            if ((nd = CUtil.LocateSegment(ndRoot, "NM1")) != null)
            {
                Identifier = CUtil.GetDE(nd, 1);
                EntityType = CUtil.GetDE(nd, 2);
                LastName = CUtil.GetDE(nd, 3);
                FirstName = CUtil.GetDE(nd, 4);
                MiddleName = CUtil.GetDE(nd, 5);
                CodeQualifier = CUtil.GetDE(nd, 8);
                Code = CUtil.GetDE(nd, 9);
            }
        }
        #region get attributes
        public string FullName
        {
            get
            {
                if (string.IsNullOrEmpty(LastName))
                    return "";
                string s = LastName;
                if (!string.IsNullOrEmpty(MiddleName))
                    s = MiddleName + " " + s;
                if (!string.IsNullOrEmpty(FirstName))
                    s = FirstName + " " + s;
                return s;
            }
        }
        /// <summary>
        /// Appends the qualifier and code after two spaces only when both are non-empty, e.g. "JOHN
        /// DOE  XX:123". It returns an empty string whenever FullName is empty, even if a code
        /// exists.
        /// </summary>
        public string FullNameAndID
        {
            get
            {
                string s = FullName;
                if (string.IsNullOrEmpty(s))
                    return "";

                if (!string.IsNullOrEmpty(CodeQualifier) && !string.IsNullOrEmpty(Code))
                    s = s + "  " + CodeQualifier + ":" + Code;
                return s;
            }

        }
        #endregion
    }
}
