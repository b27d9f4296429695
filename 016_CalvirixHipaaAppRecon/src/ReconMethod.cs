/*
 * Lists the reconciliation methods: none, control number, line number or sequence.
 */
namespace Calvirix.Hipaa.App.Recon {
	internal enum ReconMethod {
		None,

		ControlNo,

		LineNo,

		Sequence
	}
}
