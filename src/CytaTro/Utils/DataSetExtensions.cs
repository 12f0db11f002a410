/*
 * Helpers for System.Data rows: a cast-or-default cell read, and two exporters. One renders rows
 * as a minimal HTML page with one table. The other renders rows that were already turned into
 * string arrays as tab-separated text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;

namespace CytaTro.Utils {
	static public class DataSetExtensions {
		/// <summary>
		/// Any failure reading the cell falls through to the default, such as a missing column or a
		/// value that does not unbox to exactly T. If the default cannot be cast either, default(T)
		/// is returned; e.g. a DBNull in an int column with no default makes (int)null throw, so
		/// the result is 0.
		/// </summary>
		static public T TryGetValue<T>(this DataRow dataRow, string columnName, object defaultValue = null) {
			try {
				return (T)dataRow[columnName];
			} catch (Exception) {
				//// silence exceptions
			}
			try {
				return (T)defaultValue;
			} catch (Exception) {
				return default(T);
			}
		}

		public static string DataRowsToHtmlString(IList<DataRow> rows) {
			var title = rows.Count > 0 ? rows[0].Table.TableName : String.Empty;
			if (String.IsNullOrEmpty(title)) {
				title = "Table";
			}
			var returnString = new StringBuilder()
				.AppendLine("<!DOCTYPE html>")
				.AppendLine("<html>")
				.AppendLine("<head>")
				.AppendLine(@"<meta charset=""utf-8"">")
				.AppendLine(String.Format("<title>{0}</title>", title))
				.AppendLine("</head>")
				.AppendLine("<body>")
				.AppendLine("<table>")
				.AppendLine("<tr>");
			if (rows.Count > 0) {
				// Headers come only from the first row's table, so all rows are expected to share
				// its column order; with no rows the header row is empty.
				foreach (DataColumn column in rows[0].Table.Columns) {
					returnString.AppendLine(String.Format("<th>{0}</th>", column.ColumnName));
				}
			}
			returnString.AppendLine("</tr>");
			foreach (var row in rows) {
				returnString.AppendLine("<tr>");
				foreach (var cell in row.ItemArray) {
					returnString.AppendLine(String.Format("<td>{0}</td>", cell));
				}
				returnString.AppendLine("</tr>");
			}
			returnString.AppendLine("</table>")
				.AppendLine("</body>")
				.AppendLine("</html>");

			return returnString.ToString();
		}

		public static string DataRowsToPlainText(List<string[]> data) {
			var returnString = new StringBuilder();
			var colDelimiter = '\t';
			var stringContent = String.Empty;
			foreach (var row in data) {
				foreach (var col in row) {
					// Tabs become four spaces so they cannot split a cell, and double quotes
					// become single ones so that only the quotes wrapping a multi-line cell
					// remain. Every cell, including the last, is followed by a tab.
					stringContent = col.Replace("\t", "    ").Replace("\"", "'");
					if (stringContent.Contains("\n")) {
						stringContent = "\"" + stringContent + "\"";
					}
					returnString.Append(stringContent + colDelimiter);
				}
				returnString.Append(Environment.NewLine);
			}
			return returnString.ToString();
		}
	}
}
