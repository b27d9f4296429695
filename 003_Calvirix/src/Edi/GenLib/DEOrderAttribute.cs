/*
 * Records where a property sits among a segment's data elements and, optionally, its position
 * inside a composite element.
 */
using System;

namespace Calvirix.Edi.GenLib
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class DEOrderAttribute : Attribute
	{
		public int NthDataElement { get; set; }
		/// <summary>
		/// Stays -1 when only the one-argument constructor is used.
		/// </summary>
		public int NthCompositeDataElement { get; set; } = -1;
		public DEOrderAttribute(int Nth)
		{
			NthDataElement = Nth;

		}

		public DEOrderAttribute(int NthDataElement, int NthCompositeDataElement)
		{
			this.NthDataElement = NthDataElement;
			this.NthCompositeDataElement = NthCompositeDataElement;
		}
	}
}
