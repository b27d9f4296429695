using Calvirix.Hipaa.App.Def;
using System.Collections.Generic;

namespace Calvirix.Hipaa.App.ExportUtil
{
    // ************************************************************************


    /// <summary>
    /// Workbook information
    /// </summary>
    public class WorkBook835
    {

        /// <summary>
        /// Input file
        /// </summary>
        public string InputHipaaFile { get; set; }

        /// <summary>
        /// Company Name
        /// </summary>
        public string Company { get; set; }

        /// <summary>
        /// Title of book
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Keywords
        /// </summary>
        public string Keywords { get; set; }

        /// <summary>
        /// WorkSheets collection
        /// </summary>
        public List<WorkSheet835> WorkSheets { get; set; }





        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="inFile">Input file</param>
        /// <param name="title">Title for workbook</param>
        /// <param name="keywords">Keywords for workbook</param>
        public WorkBook835(string inFile, string title, string keywords = "")
        {

            InputHipaaFile = inFile;
            Title = title;
            // Company is always set to this fixed name and is not a constructor parameter; a
            // different value has to be assigned to the property after construction.
            Company = "Northwind Billing Co.";
            // Keywords defaults to an empty string when the caller omits it, so it is never null
            // after construction unless null is passed in explicitly.
            Keywords = keywords;

            // Every workbook starts with an empty sheet list, so callers can add sheets straight
            // away without a null check.
            WorkSheets = new List<WorkSheet835>();

        }


    }
    
    
    
    // ************************************************************************


    /// <summary>
    /// WorkSheet information
    /// </summary>
    public class WorkSheet835
    {

        /// <summary>
        /// Sheet name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Sheet title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Table collection
        /// </summary>
        public List<Table835> Tables { get; set; }





        /// <summary>
        /// Constructor
        /// </summary>
        public WorkSheet835()
        {
            // A new sheet starts with an empty table list, while Name and Title stay null until
            // the caller sets them.
            Tables = new List<Table835>();
        }



    }


    // ************************************************************************



    /// <summary>
    /// Table Data
    /// </summary>
    public class Table835
    {


        /// <summary>
        /// Cell Start Row
        /// </summary>
        public int FirstRow { get; set; }

        /// <summary>
        /// Cell start column
        /// </summary>
        public int FirstColumn { get; set; }

        /// <summary>
        /// Title
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        /// Column Names
        /// </summary>
        public List<string> Columns { get; set; }

        /// <summary>
        /// Row collection
        /// </summary>
        public List<ObjectRow> Rows { get; set; }

        /// <summary>
        /// Column formatting
        /// </summary>
        public List<HippaFormat> Formats { get; set; }





        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="row">First row number</param>
        /// <param name="column">First column number</param>
        /// <param name="title">Title of table</param>
        public Table835(int row, int column, string title)
        {
            // The parameter order is row then column, but the assignment order here does not
            // matter; only the named properties record the starting cell.
            FirstColumn = column;
            FirstRow = row;
            Title = title;
            // Columns starts as null, not empty, unlike Rows and Formats; code that reads a table
            // must handle null until a caller assigns the column names.
            Columns = null;
            // Rows and Formats start empty so tables can be filled by appending.
            Rows = new List<ObjectRow>();
            Formats = new List<HippaFormat>();
        }


    }
}
