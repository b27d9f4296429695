/*
 * Collects one party's name and address from an N1 segment and the N2, N3 and N4 segments after
 * it, each method reading fixed element positions, with missing elements stored as empty strings.
 */
namespace Calvirix.Edi.Parser
{
    public class Party
    {
        public string ID { get; set; }
        public string Name { get; set; }
        public QuoteCode IdCode { get; set; }
        public string Name2 { get; set; }
        public string Name3 { get; set; }
        public string Address { get; set; }
        public string Address2 { get; set; }
        public string City { get; set; }
        public string State { get; set; }
        public string Zip { get; set; }
        /// <summary>
        /// N1 elements 1 and 2 give ID and Name; elements 3 and 4 give the qualifier and code of
        /// IdCode.
        /// </summary>
        public Party(EdiSegment N1)
        {
            ID = N1[1];
            Name = N1[2];
            IdCode = new QuoteCode();
            IdCode.Qualifier = N1[3];
            IdCode.Code = N1[4];                    
        }
        internal void PartyN2(EdiSegment N2)
        {
            Name2 = N2[1];
            Name3 = N2[2];
        }
        internal void PartyN3(EdiSegment N3)
        {
            Address = N3[1];
            Address2 = N3[2];
        }
        internal void PartyN4(EdiSegment N4)
        {            
            City = N4[1];
            State = N4[2];
            Zip = N4[3];
        }
    }
}
