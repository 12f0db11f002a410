/*
 * Exercises the CytaTro.Utils helpers through xUnit facts: an in-memory data set written to XML
 * and read back, row lookup and duplicate-table rules, round trips through RUSerialization,
 * DataRow extension reads with HTML and plain-text rendering, and string parsing and formatting
 * extensions. Each test builds its own inputs inline and shares no state with the others, so the
 * facts can run in any order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using CytaTro.Utils;
using Xunit;

namespace TaltaBex.Tests {
	public class UtilsTests {
		[Fact]
		public void DataSetRoundTripsThroughXml() {
			var table = new RUDataTable("People");
			table.Columns.Add(new RUDataColumn("Id", typeof(int)));
			// The four-argument column carries a caption and a false flag that is later read back
			// as Visible, so the XML round trip must keep both, not only name and type.
			table.Columns.Add(new RUDataColumn("Name", "Full name", typeof(string), false));
			table.Rows.Add(1, "Ada");
			table.Rows.Add(2, "Bob");
			var dataSet = new RUDataSet("Set");
			dataSet.Tables.Add(table);

			// Writing and parsing in one step checks ToXml and FromXml against each other; the
			// assertions below cover the set name, column metadata and cell values.
			var loaded = RUDataSet.FromXml(dataSet.ToXml());

			var loadedTable = loaded.Tables["People"];
			Assert.Equal("Set", loaded.Name);
			Assert.Equal(typeof(int), (Type)loadedTable.Columns["Id"].ColumnType);
			Assert.Equal("Full name", loadedTable.Columns["Name"].Caption);
			Assert.False(loadedTable.Columns["Name"].Visible);
			Assert.Equal(2, loadedTable.Rows.Count);
			Assert.Equal("Bob", loadedTable.Rows[1]["Name"]);
			// Cells can be read by column index as well as by name; index 0 is the Id column, and
			// its value must come back as an int rather than a string for Equal to pass.
			Assert.Equal(2, loadedTable.Rows[1][0]);
			Assert.Equal("Ada", loadedTable.Rows[0].TryGetValue<string>("Name"));
		}

		[Fact]
		public void DataRowLookupRulesAndDuplicateTables() {
			var table = new RUDataTable("T");
			table.Columns.Add(new RUDataColumn("A", typeof(string)));
			table.Rows.Add("x");
			Assert.Same(table, table.Rows[0].Table);
			// The supplied default is returned both for a missing column and for a string cell
			// that cannot become an int, while the indexer on a missing column throws instead.
			Assert.Equal("fallback", table.Rows[0].TryGetValue<string>("Missing", "fallback"));
			Assert.Equal(0, table.Rows[0].TryGetValue<int>("A", 0));
			Assert.Throws<InvalidOperationException>(() => table.Rows[0]["Missing"]);
			var dataSet = new RUDataSet();
			dataSet.Tables.Add(table);
			// Table names must be unique within a set, so a second table named T is rejected.
			Assert.Throws<ArgumentException>(() => dataSet.Tables.Add(new RUDataTable("T")));
		}

		[Fact]
		public void SerializationRoundTrips() {
			var dictionary = new RUSerializableDictionary<string, int> { { "one", 1 }, { "two", 2 } };
			var loadedDictionary = RUSerialization.Deserialize<RUSerializableDictionary<string, int>>(RUSerialization.Serialize(dictionary));
			// Equal compares the dictionaries by their entries, so both keys and values must
			// survive.
			Assert.Equal(dictionary, loadedDictionary);

			var emptyDictionary = RUSerialization.Deserialize<RUSerializableDictionary<string, int>>(RUSerialization.Serialize(new RUSerializableDictionary<string, int>()));
			Assert.Empty(emptyDictionary);

			var type = RUSerialization.Deserialize<RUSerializableType>(RUSerialization.Serialize(new RUSerializableType(typeof(DateTime))));
			Assert.True(type == new RUSerializableType(typeof(DateTime)));
			Assert.True(RUSerialization.Deserialize<RUSerializableType>(RUSerialization.Serialize(new RUSerializableType())) == new RUSerializableType());

			Exception thrown;
			// The exception is thrown and caught rather than only constructed, so it has a stack
			// trace naming this method for the snapshot to keep.
			try {
				throw new InvalidOperationException("outer", new ArgumentException("inner"));
			} catch (Exception ex) {
				thrown = ex;
			}
			var snapshot = RUSerialization.Deserialize<RUSerializableException>(RUSerialization.Serialize(RUSerializableException.FromException(thrown)));
			Assert.Equal(typeof(InvalidOperationException).FullName, snapshot.OriginalExceptionTypeName);
			Assert.Equal("outer", snapshot.Message);
			Assert.Contains("SerializationRoundTrips", snapshot.StackTrace);
			Assert.Equal(typeof(ArgumentException).FullName, snapshot.InnerException.OriginalExceptionTypeName);
			Assert.Equal("inner", snapshot.InnerException.Message);
			Assert.Null(snapshot.InnerException.InnerException);
			// A null exception gives a null snapshot instead of throwing.
			Assert.Null(RUSerializableException.FromException(null));
		}

		[Fact]
		public void DataRowExtensionsReadAndRender() {
			var table = new DataTable("Hosts");
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Port", typeof(int));
			table.Rows.Add("alpha", 22);
			// DBNull leaves the second row's Port empty, so reading it falls back to the given
			// default.
			table.Rows.Add("beta", DBNull.Value);

			Assert.Equal(22, table.Rows[0].TryGetValue<int>("Port"));
			Assert.Equal(-1, table.Rows[1].TryGetValue<int>("Port", -1));
			Assert.Equal(5, table.Rows[0].TryGetValue<int>("Missing", 5));
			// A default of the wrong type is not used: the missing column yields 0, the default of
			// int.
			Assert.Equal(0, table.Rows[0].TryGetValue<int>("Missing", "not an int"));

			var html = DataSetExtensions.DataRowsToHtmlString(new List<DataRow> { table.Rows[0], table.Rows[1] });
			Assert.Contains("<title>Hosts</title>", html);
			Assert.Contains("<th>Port</th>", html);
			Assert.Contains("<td>alpha</td>", html);
			// An empty row list still produces a page, titled Table because no row supplies a
			// table name.
			Assert.Contains("<title>Table</title>", DataSetExtensions.DataRowsToHtmlString(new List<DataRow>()));

			var text = DataSetExtensions.DataRowsToPlainText(new List<string[]> { new[] { "a\tb", "say \"hi\"" }, new[] { "two\nlines" } });
			// Tabs inside a cell become four spaces and double quotes become single quotes, so a
			// cell cannot break the tab-separated columns; a cell holding a newline is wrapped in
			// double quotes instead, and each row ends with a tab and then a newline.
			Assert.Equal("a    b\tsay 'hi'\t" + Environment.NewLine + "\"two\nlines\"\t" + Environment.NewLine, text);
		}

		[Fact]
		public void StringExtensionsParseAndFormat() {
			Assert.Equal("a-1", "{0}-{1}".FormatWith("a", 1));
			Assert.Throws<ArgumentNullException>(() => ((string)null).FormatWith(1));
			Assert.Equal("server", "server:3389".GetHost());
			Assert.Equal(3389, "server:3389".GetPort());
			Assert.Equal("server", "server".GetHost());
			Assert.Equal(22, "server".GetPort(22));
			Assert.Equal(22, "server:abc".GetPort(22));
			// Brackets let an IPv6 host carry a port; an unbracketed IPv6 address is returned
			// whole as the host rather than split at a colon.
			Assert.Equal("::1", "[::1]:8080".GetHost());
			Assert.Equal(8080, "[::1]:8080".GetPort());
			Assert.Equal("fe80::1", "fe80::1".GetHost());
			Assert.Equal("user", @"DOMAIN\user".GetUsernameFromString());
			Assert.Equal("DOMAIN", @"DOMAIN\user".GetDomainFromString());
			Assert.Equal("user", "user".GetUsernameFromString());
			Assert.Equal(String.Empty, "user".GetDomainFromString());
			// These exact scores are tied to the scoring rules, so changing the rules means
			// updating them; the last check only needs the mixed-case password with digit and
			// symbol to beat plain lowercase.
			Assert.Equal(4, "1234".GetPasswordStrength());
			Assert.Equal(60, "abcdefgh1!".GetPasswordStrength());
			Assert.Equal(83, "Abcdefgh1!xyz".GetPasswordStrength());
			Assert.Equal(100, (new string('a', 30) + "A1!").GetPasswordStrength());
			Assert.True("Abcdefgh1!".GetPasswordStrength() > "abcdefgh".GetPasswordStrength());
			Assert.Equal("Name:", "Name".AppendColon());
			// A single ampersand is dropped as an accelerator marker while a doubled one becomes a
			// literal ampersand; null gives an empty string.
			Assert.Equal("Save & Close", "&Save && Close".StripAccelerator());
			Assert.Equal(String.Empty, ((string)null).StripAccelerator());
			Assert.Equal("bold and text", "<b>bold</b> and <i>text</i>".StripHtml());
		}
	}
}
