/*
 * A row list that passes its table reference down to every row, both when rows are added and when
 * the table is reassigned.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class RUDataRowCollection : List<RUDataRow> {
		private RUDataTable m_table;

		[XmlIgnore]
		public RUDataTable Table {
			get {
				return m_table;
			}
			set {
				m_table = value;
				// Rows added before the table was known get the new reference here.
				foreach (var row in this) {
					row.Table = m_table;
				}
			}
		}

		public RUDataRowCollection() : this(null) { }

		public RUDataRowCollection(RUDataTable table) {
			Table = table;
		}

		public void Add(params object[] values) {
			// Wraps the given cells in a new row bound to this collection's current table.
			base.Add(new RUDataRow(values, Table));
		}
	}
}
