/*
 * A list of columns that can also be looked up by exact, case-sensitive name.
 */
using System.Collections.Generic;
using System.Linq;

namespace CytaTro.Utils {
	public class RUDataColumnCollection : List<RUDataColumn> {
		public RUDataColumn this[string columnName] {
			get {
				// First throws InvalidOperationException when no column has this name; with
				// duplicate names the earliest one wins.
				return this.First(column => column.Name == columnName);
			}
		}
	}
}
