using Calvirix.Hipaa.App.Def;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;

namespace Calvirix.Hipaa.App.ExportUtil
{
    /// <summary>
    /// Class that represents a set of fields
    /// </summary>
    public class Cells : IEnumerable<string>
    {
        #region _fields /////////////////////////////////////////////////////////////////////////////////////
        private List<string> _fields;
        #endregion     

        #region Cells ///////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Class constructor
        /// </summary>
        public Cells()
        {
            _fields = new List<string>();
        }
        #endregion

        #region IEnumerator /////////////////////////////////////////////////////////////////////////////////
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion

        #region GetEnumerator ///////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Returns the enumerator for this object
        /// </summary>
        /// <returns>Type: IEnumerator<string></returns>
        public IEnumerator<string> GetEnumerator()
        {
            // Fields come back in the order they were added.
            foreach (string field in _fields)
                yield return field;
        }
        #endregion

        #region Add /////////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a field to the set.  
        /// </summary>
        /// <param name="field">Field to add</param>
        public void Add(object field)
        {
            // A null field still adds an empty entry, so later columns keep their positions.
            string value = "";

            if (field != null)
            {
                if (field is DateTime)
                {
                    DateTime date = (DateTime)field;

                    // DateTime.FromBinary(0) is the default DateTime, since equality compares
                    // ticks only. Unset dates therefore export as blank rather than as a year-one
                    // date. Other dates use the current culture's short date pattern.
                    if (date != DateTime.FromBinary(0))
                        value = date.ToString("d");
                }
                else
                    value = field.ToString();
            }

            _fields.Add(value);
        }
        #endregion 

        #region AddRange ////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds a colleciton of fields to the set.  
        /// </summary>
        /// <param name="fields">Collection of values to add</param>
        public void AddRange(IEnumerable<object> fields)
        {
            foreach (var field in fields)
                Add(field);
        }
        #endregion 

        #region Append //////////////////////////////////////////////////////////////////////////////////////
        /// <summary>
        /// Adds another Cells object to the end of this one.
        /// </summary>
        /// <param name="c">Object to add</param>
        public void Append(Cells c)
        {
            // These values are already text, so they are copied as they are instead of going
            // through Add again.
            foreach (string field in c)
                _fields.Add(field);
        }
        #endregion 

        #region ToCSV ///////////////////////////////////////////////////////////////////////////////////////

        /// <summary>
        /// Returns a CSV parsable string from the items contained in this collection
        /// </summary>
        /// <returns>Type.String</returns>
        public string ToCSV()
        {
            // The capacity is only a starting size, and the builder grows for longer rows.
            StringBuilder sb = new StringBuilder(512);
            int count = _fields.Count;

            for (int i = 0; i < count; i++)
            {
                sb.Append(Csv.Escape(_fields[i]));

                // The last field ends the line with a newline, and every other field is followed
                // by a comma. A row with no fields returns an empty string without a newline.
                if (i == count - 1)
                    sb.Append(Environment.NewLine);
                else
                    sb.Append(",");
            }
            return sb.ToString();
        }

        #endregion
    }
}
