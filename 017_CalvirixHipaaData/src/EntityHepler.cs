/*
 * Declares two internal enums: one classifies an entity as a person or a company, and one lists
 * the kinds of attribute value, including nullable variants and lists.
 */
namespace Calvirix.Hipaa.Data
{
    internal enum EntityKind
    {
        Unknown,
        Person,
        Company
    }
    internal enum AttributeDataKind
    {
        Unknown,
        String,
        Char,
        Int,
        Double,
        Money,
        DateTime,
        NullableInt,
        NullableDouble,
        NullableMoney,
        NullableDateTime,
        Boolean,
        ListOf
    }
} // namespace Calvirix.Hipaa.Data
