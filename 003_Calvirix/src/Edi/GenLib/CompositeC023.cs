namespace Calvirix.Edi.GenLib
{
	/// <summary>
	/// C023  Health Care Code Information            913
	/// 
	/// 1331  Yes  an..30   Industry Code
	/// 1332  No   an..30   Industry Code Qualifier
	/// 1325  No   an..30   Related Facility Code
	/// </summary>
	public class CompositeC023
	{
		/// <summary>
		/// Arguments fill DE_1..DE_3 in order, so they map to 1331, 1332 and 1325 whatever the
		/// parameter names say.
		/// </summary>
		public CompositeC023(string FacilityCode, string Qualifier, string FrequencyCode)
		{
			DE_1 = FacilityCode;
			DE_2 = Qualifier;
			DE_3 = FrequencyCode;
		}

		/// <summary>
		/// DEOrder gives each element's position within the composite, starting at 1.
		/// </summary>
		[DEOrder(1)]
		[DENumber("1331")]
		public string DE_1 { get; set; }
		[DEOrder(2)]
		[DENumber("1332")]
		public string DE_2 { get; set; }
		[DEOrder(3)]
		[DENumber("1325")]
		public string DE_3 { get; set; }
	}
}
