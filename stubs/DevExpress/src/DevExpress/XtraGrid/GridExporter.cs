// Stand-in for the DevExpress WinForms suite, which is not served: written from the product's calls, on WinForms.
using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net;
using System.Security;
using System.Text;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    /// <summary>Writes the shown rows of a grid view to spreadsheet files.</summary>
    internal static class GridExporter
    {
        /// <summary>Writes an HTML table, which Excel opens as an .xls workbook.</summary>
        public static void WriteXls(GridView view, string filePath)
        {
            // DevExpress writes a binary Excel 97 file here; this stub writes UTF-8 HTML text, so
            // the file carries only captions and display text, with no cell formats or typed
            // values.
            var text = new StringBuilder("<html><body><table border=\"1\">");
            var columns = (view == null) ? new Columns.GridColumn[0] : view.VisibleColumns.ToArray();
            text.Append("<tr>");
            foreach (var column in columns)
            {
                text.Append("<th>").Append(WebUtility.HtmlEncode(column.Caption)).Append("</th>");
            }

            text.Append("</tr>");
            for (int handle = 0; (view != null) && (handle < view.RowCount); handle++)
            {
                text.Append("<tr>");
                foreach (var column in columns)
                {
                    text.Append("<td>").Append(WebUtility.HtmlEncode(view.GetRowCellDisplayText(handle, column))).Append("</td>");
                }

                text.Append("</tr>");
            }

            text.Append("</table></body></html>");
            File.WriteAllText(filePath, text.ToString(), Encoding.UTF8);
        }

        /// <summary>Writes an Office Open XML workbook with one sheet of inline strings.</summary>
        public static void WriteXlsx(GridView view, string filePath)
        {
            var columns = (view == null) ? new Columns.GridColumn[0] : view.VisibleColumns.ToArray();
            var sheet = new StringBuilder("<?xml version=\"1.0\" encoding=\"UTF-8\"?><worksheet xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\"><sheetData>");
            AppendRow(sheet, 1, columns.Select(column => column.Caption));
            for (int handle = 0; (view != null) && (handle < view.RowCount); handle++)
            {
                var rowHandle = handle;
                // Each cell takes the column's display text as a string, whereas DevExpress by
                // default exports numbers and dates as typed cell values.
                AppendRow(sheet, handle + 2, columns.Select(column => view.GetRowCellDisplayText(rowHandle, column)));
            }

            sheet.Append("</sheetData></worksheet>");
            if (File.Exists(filePath))
            {
                File.Delete(filePath);
            }

            using (var archive = ZipFile.Open(filePath, ZipArchiveMode.Create))
            {
                Write(archive, "[Content_Types].xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/><Default Extension=\"xml\" ContentType=\"application/xml\"/><Override PartName=\"/xl/workbook.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.sheet.main+xml\"/><Override PartName=\"/xl/worksheets/sheet1.xml\" ContentType=\"application/vnd.openxmlformats-officedocument.spreadsheetml.worksheet+xml\"/></Types>");
                Write(archive, "_rels/.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/officeDocument\" Target=\"xl/workbook.xml\"/></Relationships>");
                Write(archive, "xl/workbook.xml", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><workbook xmlns=\"http://schemas.openxmlformats.org/spreadsheetml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\"><sheets><sheet name=\"Sheet1\" sheetId=\"1\" r:id=\"rId1\"/></sheets></workbook>");
                Write(archive, "xl/_rels/workbook.xml.rels", "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"rId1\" Type=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships/worksheet\" Target=\"worksheets/sheet1.xml\"/></Relationships>");
                Write(archive, "xl/worksheets/sheet1.xml", sheet.ToString());
            }
        }

        private static void AppendRow(StringBuilder sheet, int rowNumber, System.Collections.Generic.IEnumerable<string> values)
        {
            sheet.Append("<row r=\"").Append(rowNumber).Append("\">");
            foreach (var value in values)
            {
                sheet.Append("<c t=\"inlineStr\"><is><t>").Append(SecurityElement.Escape(value ?? string.Empty)).Append("</t></is></c>");
            }

            sheet.Append("</row>");
        }

        private static void Write(ZipArchive archive, string name, string content)
        {
            using (var writer = new StreamWriter(archive.CreateEntry(name).Open(), new UTF8Encoding(false)))
            {
                writer.Write(content);
            }
        }
    }
}
