/*
 * A dictionary of tables that takes each table's Name as its key. Adding a second table with the
 * same name throws.
 */
namespace CytaTro.Utils {
	public class RUDataTableCollection : RUSerializableDictionary<string, RUDataTable> {
		public void Add(RUDataTable table) {
			Add(table.Name, table);
		}
	}
}
