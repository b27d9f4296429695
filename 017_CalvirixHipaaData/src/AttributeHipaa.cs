/*
 * Attributes read by HpDataDef through reflection. HpRecord marks a class whose definition gets
 * registered, and HpField marks a property to include, carrying its length range and whether it is
 * required.
 */
using System;

namespace Calvirix.Hipaa.Data
{
    [AttributeUsage(AttributeTargets.Class)]
    internal class HpRecordAttribute : Attribute
    {
        public HpRecordAttribute() : base() { }
    }

    [AttributeUsage(AttributeTargets.Property)]
    internal class HpFieldAttribute : Attribute
    {
        public HpFieldAttribute() : base()
        {
            this.Required = false;
        }
        public HpFieldAttribute(bool required) : base()
        {
            this.Required = required;
        }
        public HpFieldAttribute(int min, int max): this()
        {
            this.Min = min;
            this.Max = max;
            // Chains to the parameterless constructor and then derives Required from min, so
            // HpField(1, 50) is required and HpField(0, 10) is optional.
            this.Required = (min > 0);
        }
        public bool Required { get; set; }
        public int Min { get; set; }
        public int Max { get; set; }
    }

    internal sealed class AttributeHipaa
    {
        public AttributeHipaa() { }
    }
}
