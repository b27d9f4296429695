/*
 * Sample records for the attribute checks. Their name fields are required at 1 to 50 characters,
 * and the int fields carry ranges that AttributeCheck does not test. payers and TestDataSub.age
 * have no HpField and are skipped.
 */
using System.Collections.Generic;

namespace Calvirix.Hipaa.Data
{
    [HpRecord]
    public class TestData
    {
        public TestData() { }

        [HpField(1, 50)]
        public string name { get; set; }

        [HpField(1, 5)]
        public int age { get; set; }

        [HpField(1, 5)]
        public int? ageNullable { get; set; }

        public List<TestDataSub> payers { get; set; }
    }

    [HpRecord]
    public class TestDataSub
    {
        public TestDataSub() { }

        [HpField(1, 50)]
        public string name { get; set; }

        public int age { get; set; }
    }
}
