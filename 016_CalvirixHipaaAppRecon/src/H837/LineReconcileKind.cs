/*
 * Outcome states for reconciling a line; Pending is fixed at 99.
 */
namespace Calvirix.Hipaa.App.Recon.H837
{
    public enum LineReconcileKind
    {
        Done,
        NoControlNumber,
        OtherError,         // other error

        Pending=99
    }
}
