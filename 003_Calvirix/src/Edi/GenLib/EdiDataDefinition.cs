/*
 * Describes one data element by its name, value, position and number. Composite elements nest
 * their parts in SubDataElements.
 */
using System.Collections.Generic;


namespace Calvirix.Edi.GenLib
{
	internal class EdiDataDefinition
	{
		public string Name { get; set; }
		public string Value { get; set; }
		public int Position { get; set; }
		public string DataElementNo { get; set; }
		public bool IsComposite { get; set; }
		public Dictionary<string, EdiDataDefinition> SubDataElements { get; set; }
	}
}
