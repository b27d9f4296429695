/*
 * Declares public enums for gender, tax ID type, patient relation, marriage, employment and
 * insurance program. Each one starts with Unknown, so a field left at its default value reads as
 * Unknown.
 */
namespace Calvirix.Hipaa.Data
{
    public enum Gender { Unknown, Male, Female }
    public enum TaxID { Unknown, EIN, SSN }
    public enum PatientRelation { Unknown, Self, Spouse, Child }
    public enum MarriageStatus { Unknown, Single, Married }
    public enum EmploymentStatus { Unknown, Employed, FullTimeStudent, PartTimeStudent }

    public enum HealthInsurance { Unknown, MediCare, MediCaid, Champus, Champva, GroupPlan, FecaBlackLung, Other }
} // namespace
