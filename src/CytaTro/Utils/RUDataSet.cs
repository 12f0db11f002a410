/*
 * A named set of tables keyed by table name that converts to and from XML. After loading from XML,
 * the table references of its rows are restored, because they are not serialized.
 */
using System.Xml.Serialization;

namespace CytaTro.Utils {
	public class RUDataSet {
		public string Name { get; set; }
		public RUDataTableCollection Tables { get; set; }

		public RUDataSet() : this("") { }

		public RUDataSet(string name) {
			Name = name;
			Tables = new RUDataTableCollection();
		}

		public void FixReferences() {
			foreach (var tablePair in Tables) {
				// Setting Rows.Table pushes each table into all of its rows, so name-based row
				// indexers work again.
				tablePair.Value.Rows.Table = tablePair.Value;
			}
		}

		public static RUDataSet FromXml(string xml) {
			var dataSet = RUSerialization.Deserialize<RUDataSet>(xml);
			// Without this step every row's Table would be null and name lookups would throw.
			dataSet.FixReferences();
			return dataSet;
		}

		public string ToXml() {
			return RUSerialization.Serialize(this);
		}

		public override string ToString() {
			return ToXml();
		}
	}
}
