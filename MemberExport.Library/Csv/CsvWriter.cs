/*
 * Builds CSV text in memory: rows are appended through Add and column names are collected in
 * Columns. Parse puts a header line built from Columns in front of the rows and returns the whole
 * text. Both the header and the rows go through WriteLines, which separates values with Delimitor
 * and quotes strings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace MemberExport.Library.Csv
{
    public class CsvWriter
    {
        #region Constructor

        /// <summary>
        /// Defaults to the Semicolon constant as delimiter and to no text indicator.
        /// </summary>
        public CsvWriter()
            : this(Constants.Common.Semicolon, string.Empty)
        {
           
        }

        public CsvWriter(string delimitor, string stringIndicator)
        {
            Delimitor = delimitor;
            StringIndicator = stringIndicator;
            Columns = new List<string>();
            Model = new StringBuilder();
        }
        #endregion

        #region Private properties

        private StringBuilder Model { get; set; }

        #endregion

        #region Public methods

        public void Add(object[] parameters)
        {
            WriteLines(parameters, StringIndicator, Model);
        }

        #endregion

        #region Private methods

        private void WriteLines(object[] parameters, string stringIndicator, StringBuilder model)
        {
            string delimitor = string.Empty;

            foreach (var p in parameters)
            {
                // Only values whose exact runtime type is String are quoted and have their
                // embedded quotes doubled; null and other types are written as their formatted
                // text. Example with ';' and no indicator: say "hi" becomes "say ""hi""", a;b
                // becomes "a;b", and abc stays abc.
                if (p != null && p.GetType() == typeof(String))
                {
                    var text = p.ToString();
                    // With no indicator, a text that holds a quote or the delimiter is enclosed in
                    // quotes.
                    var indicator = string.IsNullOrEmpty(stringIndicator) && (text.Contains("\"") || (!string.IsNullOrEmpty(Delimitor) && text.Contains(Delimitor))) ? "\"" : stringIndicator;
                    model.AppendFormat("{0}{1}{2}{1}", delimitor, indicator, text.Replace("\"", "\"\""));
                }
                else
                    model.AppendFormat("{0}{1}", delimitor, p);
                // The first value gets no leading delimiter; every later one does.
                delimitor = Delimitor;
            }
            model.Append(Environment.NewLine);
        }
      
        #endregion

        #region Public methods

        public string Parse()
        {
            var header = new StringBuilder();
            // Header cells use an empty indicator, so column names are quoted only when they
            // contain a quote or the delimiter.
            WriteLines(Columns.ToArray(), string.Empty, header);
            Model.Insert(0, header);
            return Model.ToString();
        }

        #endregion

        #region public properties

        public string Delimitor { get; }

        public string StringIndicator { get; }

        public List<string> Columns { get; }

        #endregion
    }
}
