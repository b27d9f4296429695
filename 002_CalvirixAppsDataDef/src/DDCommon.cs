namespace Calvirix.Apps.DataDef
{
    /// <summary>
    /// Name is defined for Submitters, Submitter, Patient and Subscriber. Individual
    /// may have two names, first, middle and last; non-individual has one name only plus
    /// kind.
    /// </summary>
    public class C0Name
    {
        /// <summary>
        /// Unknown is the enum default, so a name built without setting Kind reads as Unknown.
        /// </summary>
        public C0NameKind Kind { get; set;}
        public string Last { get; set; }
        public string First { get; set;}
        public string Middle { get; set;}
        public string Prefix { get; set; }
        public string Suffix { get; set; }
    }

    /// <summary>
    /// Address of a service provider, patient, subscriber and payer. Even without street
    /// number in components for street name. 
    /// </summary>
    public class C0Address
    {
        /// <summary>
        /// Street number and name may share one component; nothing here splits them.
        /// </summary>
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
    }
}
