namespace Calvirix.Hipaa.ICDCoderTool
{
    /// <summary>
    /// The four code lists: ICD-10 and ICD-9, each with diagnoses (CM) and procedures (PCS).
    /// </summary>
    public enum ICD
    {
        ICD10CM,
        ICD10PCS,
        ICD9CM,
        ICD9PCS
    }
}
