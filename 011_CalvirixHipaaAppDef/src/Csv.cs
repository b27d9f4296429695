namespace Calvirix.Hipaa.App.Def
{
    public static class Csv
    {
        /// <summary>
        /// Quotes a field holding a comma, quote or line break (doubling its quotes), so it cannot
        /// shift the columns; null gives an empty field.
        /// </summary>
        public static string Escape(string field)
        {
            if (field == null) return "";
            if (field.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0) return field;
            return "\"" + field.Replace("\"", "\"\"") + "\"";
        }
    }
}
