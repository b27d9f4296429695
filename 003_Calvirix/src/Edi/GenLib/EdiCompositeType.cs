/*
 * Maps composite identifiers such as "C023" to the classes that model them. The static constructor
 * fills the table once, before the first lookup.
 */
using Calvirix.Edi;
using System;
using System.Collections.Generic;

namespace Calvirix.Edi.GenLib
{
	internal class EdiCompositeType
	{
		private static Dictionary<string, Type> _CompositeTypes;
		static EdiCompositeType()
		{
			BuildTypes();
		}
		public static Type GetType(string Name)
		{
			// The lookup is case-sensitive. A name missing from the table, such as any composite
			// not listed below, throws KeyNotFoundException.
			return _CompositeTypes[Name];
		}
		private static void BuildTypes()
		{
			_CompositeTypes = new Dictionary<string, Type>()
			{
				{"C001", typeof(CompositeC001)},
				{"C002", typeof(CompositeC002)},
				{"C003", typeof(CompositeC003)},
				{"C004", typeof(CompositeC004)},
				{"C022", typeof(CompositeC022)},
				{"C023", typeof(CompositeC023)},
				{"C024", typeof(CompositeC024)},
				{"C035", typeof(CompositeC035)},
				{"C040", typeof(CompositeC040)},
				{"C056", typeof(CompositeC056)}
			};

		}
	}
}
