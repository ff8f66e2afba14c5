// Stand-in for the Jet dBase IV provider behind System.Data.OleDb, which Mono does not implement.
// It holds only the members DBFFile calls and reads and writes dBase III/IV files itself:
// SELECT * FROM [table], UPDATE [table] SET FIELD = 'text' [, ...] [WHERE FIELD = 'text'] and
// DELETE FROM [table] [WHERE FIELD = 'text'], the table being table.dbf in the Data Source folder.
// The program compiles it only where the OS is not Windows, in place of System.Data's types.
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace System.Data.OleDb {

  public class OleDbConnection {
    internal string sFolder;

    public OleDbConnection(string connectionString) {
      sFolder = Regex.Match(connectionString, "Data Source=([^;]*)", RegexOptions.IgnoreCase).Groups[1].Value;
    }

    public void Open() {
    }

    public void Close() {
    }
  }

  public class OleDbCommand {
    const string sTable = @"(?:\[(?<t>[^\]]+)\]|(?<t>\w+))";
    const string sWhere = @"(?:\s+WHERE\s+(?<w>\w+)\s*=\s*'(?<wv>[^']*)')?\s*$";
    static readonly Regex rSelect = new Regex(@"^\s*SELECT\s+\*\s+FROM\s+" + sTable + @"\s*$", RegexOptions.IgnoreCase);
    static readonly Regex rUpdate = new Regex(@"^\s*UPDATE\s+" + sTable + @"\s+SET\s+(?<f>\w+)\s*=\s*'(?<v>[^']*)'(?:\s*,\s*(?<f>\w+)\s*=\s*'(?<v>[^']*)')*" + sWhere, RegexOptions.IgnoreCase);
    static readonly Regex rDelete = new Regex(@"^\s*DELETE\s+FROM\s+" + sTable + sWhere, RegexOptions.IgnoreCase);
    string sCommandText;
    OleDbConnection connection;

    public OleDbCommand(string cmdText, OleDbConnection connection) {
      sCommandText = cmdText;
      this.connection = connection;
    }

    public OleDbDataReader ExecuteReader() {
      Match m = rSelect.Match(sCommandText);
      if (!m.Success) {
        throw new InvalidOperationException("Statement not supported: " + sCommandText);
      }
      return new OleDbDataReader(new DbfTable(connection.sFolder, m.Groups["t"].Value));
    }

    /// <summary>
    /// Run an UPDATE or DELETE on the file in place
    /// </summary>
    /// <returns>the number of records changed</returns>
    public int ExecuteNonQuery() {
      Match m = rUpdate.Match(sCommandText);
      bool bUpdate = m.Success;
      if (!bUpdate) {
        m = rDelete.Match(sCommandText);
      }
      if (!m.Success) {
        throw new InvalidOperationException("Statement not supported: " + sCommandText);
      }
      DbfTable table = new DbfTable(connection.sFolder, m.Groups["t"].Value);
      DbfField whereField = m.Groups["w"].Success ? table.Field(m.Groups["w"].Value) : null;
      List<DbfField> setFields = new List<DbfField>();
      foreach (Capture c in m.Groups["f"].Captures) {
        setFields.Add(table.Field(c.Value));
      }

      int nChanged = 0;
      for (int nRecord = 0; nRecord < table.nRecords; nRecord++) {
        if (table.Deleted(nRecord) || (whereField != null && table.Text(nRecord, whereField).Trim() != m.Groups["wv"].Value)) {
          continue;
        }
        for (int i = 0; i < setFields.Count; i++) {
          table.SetText(nRecord, setFields[i], m.Groups["v"].Captures[i].Value);
        }
        if (!bUpdate) {
          table.data[table.Start(nRecord)] = (byte)'*';
        }
        nChanged++;
      }
      File.WriteAllBytes(table.sPath, table.data);
      return nChanged;
    }
  }

  public class OleDbDataReader {
    DbfTable table;
    int nRecord = -1;

    internal OleDbDataReader(DbfTable table) {
      this.table = table;
    }

    /// <summary>
    /// A row for each field with ColumnName, DataType and ColumnSize
    /// </summary>
    public DataTable GetSchemaTable() {
      DataTable schema = new DataTable("SchemaTable");
      schema.Columns.Add("ColumnName", typeof(string));
      schema.Columns.Add("DataType", typeof(Type));
      schema.Columns.Add("ColumnSize", typeof(int));
      foreach (DbfField field in table.fields) {
        schema.Rows.Add(field.sName, field.DataType(), field.nLength);
      }
      return schema;
    }

    /// <summary>
    /// Move to the next record that is not flagged deleted
    /// </summary>
    public bool Read() {
      do {
        nRecord++;
      } while (nRecord < table.nRecords && table.Deleted(nRecord));
      return nRecord < table.nRecords;
    }

    public object this[string name] {
      get {
        DbfField field = table.Field(name);
        string sText = table.Text(nRecord, field).TrimEnd(' ', '\0');
        if (sText.Trim().Length == 0) {
          return DBNull.Value;
        }
        switch (field.cType) {
          case 'N':
          case 'F':
            return double.Parse(sText, CultureInfo.InvariantCulture);
          case 'D':
            return DateTime.ParseExact(sText.Trim(), "yyyyMMdd", CultureInfo.InvariantCulture);
          case 'L':
            if ("TtYy".IndexOf(sText.Trim()[0]) >= 0) {
              return true;
            }
            return "FfNn".IndexOf(sText.Trim()[0]) >= 0 ? (object)false : DBNull.Value;
          default:
            return sText;
        }
      }
    }

    public void Close() {
    }
  }

  class DbfField {
    public string sName;
    public char cType;
    public int nOffset;
    public int nLength;

    public Type DataType() {
      switch (cType) {
        case 'N':
        case 'F':
          return typeof(double);
        case 'D':
          return typeof(DateTime);
        case 'L':
          return typeof(bool);
        default:
          return typeof(string);
      }
    }
  }

  // A dBase III/IV file: a 32 byte header, 32 bytes for each field up to 0x0D, then the records,
  // each a deleted flag ('*' or ' ') followed by the fields as text
  class DbfTable {
    static readonly Encoding latin1 = Encoding.GetEncoding(28591);
    public string sPath;
    public byte[] data;
    public int nRecords;
    public List<DbfField> fields = new List<DbfField>();
    int nHeaderLength;
    int nRecordLength;

    public DbfTable(string sFolder, string sTable) {
      sPath = Path.Combine(sFolder, sTable + ".dbf");
      data = File.ReadAllBytes(sPath);
      nRecords = BitConverter.ToInt32(data, 4);
      nHeaderLength = BitConverter.ToUInt16(data, 8);
      nRecordLength = BitConverter.ToUInt16(data, 10);
      int nOffset = 1;
      for (int p = 32; data[p] != 0x0D; p += 32) {
        DbfField field = new DbfField();
        field.sName = latin1.GetString(data, p, 11).Split('\0')[0];
        field.cType = (char)data[p + 11];
        field.nOffset = nOffset;
        field.nLength = data[p + 16];
        nOffset += field.nLength;
        fields.Add(field);
      }
    }

    public DbfField Field(string sName) {
      DbfField field = fields.Find(f => string.Equals(f.sName, sName, StringComparison.OrdinalIgnoreCase));
      if (field == null) {
        throw new IndexOutOfRangeException(sName);
      }
      return field;
    }

    public int Start(int nRecord) {
      return nHeaderLength + nRecord * nRecordLength;
    }

    public bool Deleted(int nRecord) {
      return data[Start(nRecord)] == '*';
    }

    public string Text(int nRecord, DbfField field) {
      return latin1.GetString(data, Start(nRecord) + field.nOffset, field.nLength);
    }

    // Numbers stand right-aligned in their field, everything else left-aligned
    public void SetText(int nRecord, DbfField field, string sText) {
      if (sText.Length > field.nLength) {
        sText = sText.Substring(0, field.nLength);
      }
      sText = (field.cType == 'N' || field.cType == 'F') ? sText.PadLeft(field.nLength) : sText.PadRight(field.nLength);
      latin1.GetBytes(sText, 0, field.nLength, data, Start(nRecord) + field.nOffset);
    }
  }
}
