/*
 * A named table of columns and rows that can be written to XML. Its row collection is created
 * bound to the table, so rows added later through Rows.Add know their table.
 */
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class RUDataTable {
		public string Name { get; set; }
		public RUDataColumnCollection Columns { get; set; }
		public RUDataRowCollection Rows { get; set; }

		public RUDataTable() : this("") { }

		public RUDataTable(string name) {
			Name = name;
			Columns = new RUDataColumnCollection();
			// Passing this binds newly added rows to this table.
			Rows = new RUDataRowCollection(this);
		}

		public string ToXml() {
			return RUSerialization.Serialize(this);
		}

		public override string ToString() {
			return ToXml();
		}
	}
}
