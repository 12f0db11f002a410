/*
 * Holds one row's values in column order, plus a back-reference to the owning table. The table
 * reference is used only to turn a column name into a position.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class RUDataRow {
		[XmlIgnore]
		public RUDataTable Table { get; set; }
		public List<object> Values { get; set; }

		public object this[int columnIndex] {
			get {
				return Values[columnIndex];
			}
			set {
				Values[columnIndex] = value;
			}
		}

		public object this[string columnName] {
			get {
				// Finds the column object by name, then its position in Columns; Values must
				// therefore be in the same order as Columns.
				return Values[Table.Columns.IndexOf(Table.Columns[columnName])];
			}
			set {
				Values[Table.Columns.IndexOf(Table.Columns[columnName])] = value;
			}
		}

		public RUDataRow() : this(null, null) { }

		public RUDataRow(object[] values, RUDataTable table) {
			if (values != null) {
				Values = new List<object>(values);
			} else {
				Values = new List<object>();
			}
			Table = table;
		}

		public T TryGetValue<T>(string columnName, object defaultValue = null) {
			try {
				return (T)this[columnName];
			} catch (Exception) { }
			// Reached after any failure, such as a missing column or a value of another type, and
			// then returns the default cast to T.
			return (T)defaultValue;
		}
	}
}
