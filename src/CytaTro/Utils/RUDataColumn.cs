/*
 * Describes one column of an RUDataTable by name, display caption, value type and visibility. The
 * type is held as RUSerializableType so that XML can store it as the type's full name.
 */
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class RUDataColumn {
		public string Name { get; set; }
		public string Caption { get; set; }
		public RUSerializableType ColumnType { get; set; }
		public bool Visible { get; set; }
		public bool AllowDBNull { get; set; }

		public RUDataColumn() { }

		/// <summary>
		/// Uses the name as the caption and makes the column visible; AllowDBNull stays false
		/// because no constructor sets it.
		/// </summary>
		public RUDataColumn(string name, RUSerializableType type) : this(name, name, type, true) { }

		public RUDataColumn(string name, string caption, RUSerializableType type, bool visible = true) {
			Name = name;
			Caption = caption;
			ColumnType = type;
			Visible = visible;
		}
	}
}
