// Stand-in for the Janus WinForms suite (Janus.Windows.GridEX.Export): writes a grid's records as an Excel 2003 XML workbook.

using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;

namespace Janus.Windows.GridEX.Export
{
    /// <summary>Writes the records of a grid, in its visible columns, as an Excel 2003 XML workbook.</summary>
    public class GridEXExporter : IDisposable
    {
        /// <summary>
        /// Writes the grid's records that pass its filter, in display order, as a one-sheet
        /// SpreadsheetML workbook: a row of visible column captions, then one row per record, each
        /// cell typed String and null texts written empty; Export throws while no grid is set.
        /// </summary>
        private const string SpreadsheetNamespace = "urn:schemas-microsoft-com:office:spreadsheet";

        /// <summary>Gets or sets the grid exported.</summary>
        public GridEX GridEX { get; set; }

        /// <summary>Writes the workbook to a stream.</summary>
        public void Export(Stream stream)
        {
            if (GridEX == null)
            {
                throw new InvalidOperationException("No grid to export");
            }

            GridEXColumn[] columns = GridEX.VisibleColumns().ToArray();
            var settings = new XmlWriterSettings { Encoding = new UTF8Encoding(false), Indent = true };
            using (XmlWriter writer = XmlWriter.Create(stream, settings))
            {
                writer.WriteStartDocument();
                writer.WriteProcessingInstruction("mso-application", "progid=\"Excel.Sheet\"");
                writer.WriteStartElement("Workbook", SpreadsheetNamespace);
                writer.WriteAttributeString("xmlns", "ss", null, SpreadsheetNamespace);
                writer.WriteStartElement("Worksheet", SpreadsheetNamespace);
                writer.WriteAttributeString("ss", "Name", SpreadsheetNamespace, "Sheet1");
                writer.WriteStartElement("Table", SpreadsheetNamespace);

                WriteRow(writer, columns.Select(column => column.Caption));
                foreach (GridEXRow row in GridEX.GetDataRows())
                {
                    WriteRow(writer, columns.Select(column => row.Cells[column].Text));
                }

                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        private static void WriteRow(XmlWriter writer, System.Collections.Generic.IEnumerable<string> texts)
        {
            writer.WriteStartElement("Row", SpreadsheetNamespace);
            foreach (string text in texts)
            {
                writer.WriteStartElement("Cell", SpreadsheetNamespace);
                writer.WriteStartElement("Data", SpreadsheetNamespace);
                writer.WriteAttributeString("ss", "Type", SpreadsheetNamespace, "String");
                writer.WriteString(text ?? string.Empty);
                writer.WriteEndElement();
                writer.WriteEndElement();
            }
            writer.WriteEndElement();
        }

        /// <inheritdoc />
        public void Dispose()
        {
            GridEX = null;
        }
    }
}
