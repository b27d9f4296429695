/*
 * Tags a property with the data element number it carries, as text.
 */
using System;

namespace Calvirix.Edi.GenLib
{
	[AttributeUsage(AttributeTargets.Property)]
	internal class DENumberAttribute : Attribute
	{
		public string ID { get; set; }
		public DENumberAttribute(string id) : base()
		{
			ID = id;
		}
	}
}
