/*
 * Checks DBFFile.TryAndRead and TryAndExecuteNonQuery on fresh copies of the sample.dbf test data.
 * It covers reads, a missing file and an unsupported statement.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using Torleren.EnvironmentManager;
using Xunit;

namespace DTFormatter.Tests {

  public class DBFFileTests {
    // Copies a DBF file of the test data into the test folder, where it may be changed
    internal static string CopyData(string sName) {
      Directory.CreateDirectory(FormatterTests.sDir);
      string sPath = Path.Combine(FormatterTests.sDir, sName);
      // Overwrite is true, so each test starts from the unchanged file even after another test
      // updated its copy.
      File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", sName), sPath, true);
      return sPath;
    }

    static object[] Values(DataTable table) {
      // Flattens the rows into one array in row order, so the expected arrays list each record's
      // name then number.
      return table.Rows.Cast<DataRow>().SelectMany(row => row.ItemArray).ToArray();
    }

    [Fact]
    public void TryAndReadSkipsDeletedRecordsAndRestoresTheIndexFile() {
      string sPath = CopyData("sample.dbf");
      string sInf = Path.ChangeExtension(sPath, ".inf");
      // An index description file sits next to the table; the test expects it to still exist after
      // the read.
      File.WriteAllText(sInf, "NDX1=sample.ndx");

      // Two records come back, with the numeric field as a double.
      Assert.Equal(new object[] { "alpha", 1.0, "gamma", 3.0 }, Values(DBFFile.TryAndRead(sPath)));
      Assert.True(File.Exists(sInf));
      // A missing file yields null rather than an exception.
      Assert.Null(DBFFile.TryAndRead(Path.Combine(FormatterTests.sDir, "missing.dbf")));
    }

    [Fact]
    public void TryAndExecuteNonQueryUpdatesOneRecord() {
      string sPath = CopyData("sample.dbf");

      Assert.Equal(1, DBFFile.TryAndExecuteNonQuery("UPDATE [sample] SET NAME = 'delta' WHERE NAME = 'gamma'", sPath));
      Assert.Equal(new object[] { "alpha", 1.0, "delta", 3.0 }, Values(DBFFile.TryAndRead(sPath)));
      // A statement the provider does not handle yields -1.
      Assert.Equal(-1, DBFFile.TryAndExecuteNonQuery("DROP TABLE [sample]", sPath));
    }
  }
}
