using System;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace Torleren.EnvironmentManager
{
	/// <summary>
	/// Represents a DBF file.
	/// </summary>
	public class DBFFile
	{
		/// <summary>
		/// Try to read a DBF file.
		/// </summary>
		/// <param name="dbfFile">The path to the DBF file.</param>
		/// <returns>A DataTable.</returns>
		public static DataTable TryAndRead( string dbfFile )
		{
			DataTable dt = null;
			bool restoreIndex = false;
			
			// The whole path is lowercased, so the ".dbf" and ".inf" replacements match whatever
			// case the file name had on disk.
			dbfFile				= dbfFile.ToLower();
			string infFile		= dbfFile.Replace( ".dbf", ".inf" );
			string infFileBak	= infFile.Replace( ".inf", ".inf-bak" );
			
			// Do we have an index to restore?
			if( false == File.Exists( infFile ) )
			{
				// Set the flag
				restoreIndex = false;
			}
			// Have we been and done this before?
			else if( File.Exists( infFileBak ) )
			{
				// Something isn't right
				// ...so just try and read the file
				restoreIndex = false;
			}
			else
			{
				// Rename the current index file
				File.Move( infFile, infFileBak );

				// Set the flag
				restoreIndex = true;
			}

			// Try to read the file
			try
			{
				// Any failure in Read is swallowed, so a null return means the file could not be
				// read, whatever the cause.
				dt = Read( dbfFile );
			}
			catch
			{
			}
			finally
			{
				// Restore the index file
				if( restoreIndex )
				{
					// This runs even when Read throws, so the index file gets its original name
					// back on every path where it was moved.
					File.Move( infFileBak, infFile );
				}
			}

			// Done
			return dt;
		}

		/// <summary>
		/// Try to execute the specified query.
		/// </summary>
		/// <param name="sqlQueryString">The query string.</param>
		/// <param name="dbfFile">The path to the file.</param>
		/// <returns>The number of rows affected.</returns>
		public static int TryAndExecuteNonQuery( string sqlQueryString, string dbfFile )
		{
			// Stays -1 when ExecuteNonQuery throws, so callers cannot tell a failed query from an
			// exception.
			int rows = -1;

			try
			{
				rows = ExecuteNonQuery( sqlQueryString, dbfFile );
			}
			catch
			{
			}

			return rows;
		}

		/// <summary>
		/// Execute the specified query.
		/// </summary>
		/// <param name="sqlQueryString">The query string.</param>
		/// <param name="dbfFile">The path to the file.</param>
		/// <returns>The number of rows affected.</returns>
		private static int ExecuteNonQuery( string sqlQueryString, string dbfFile )
		{
			// Check params
			if( null == sqlQueryString )
			{
				throw new ArgumentNullException( "sqlQueryString" );
			}

			if( null == dbfFile )
			{
				throw new ArgumentNullException( "dbfFile" );
			}

			if( sqlQueryString.Equals( String.Empty ) )
			{
				throw new ArgumentException( "A query string must be specified", "sqlQueryString" );
			}

			if( dbfFile.Equals( String.Empty ) )
			{
				throw new ArgumentException( "A DBF file must be specified", "dbfFile" );
			}

			// Check the file exists
			if( false == File.Exists( dbfFile ) )
			{
				throw new FileNotFoundException( "The DBF file could not be found", dbfFile );
			}

			// Retreive the folder
			string dbfPath = Path.GetDirectoryName( dbfFile );

			// Open the connection
			string connectionString	= string.Format( "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=dBase IV", dbfPath );
			OleDbConnection connection = new OleDbConnection( connectionString );
			try
			{
				connection.Open();

				// Process the data
				OleDbCommand dbCommand = new OleDbCommand( sqlQueryString, connection );
				int rows = dbCommand.ExecuteNonQuery();

				// Done
				return rows;
			}
			finally
			{
				// Close the connection
				connection.Close();
			}
		}

		/// <summary>
		/// Read all of the records in a DBF file.
		/// </summary>
		/// <param name="dbfFile">The path to the file.</param>
		/// <returns>A DataTable.</returns>
		private static DataTable Read( string dbfFile )
		{
			// Check params
			if( null == dbfFile )
			{
				throw new ArgumentNullException( "dbfFile" );
			}

			if( dbfFile.Equals( String.Empty ) )
			{
				throw new ArgumentException( "A DBF file must be specified", "dbfFile" );
			}

			// Check the file exists
			if( false == File.Exists( dbfFile ) )
			{
				throw new FileNotFoundException( "The DBF file could not be found", dbfFile );
			}

			// Retreive the folder and filename
			string dbfPath = Path.GetDirectoryName( dbfFile );
			string dbfName = Path.GetFileNameWithoutExtension( dbfFile );

			// Create connection string
			string connectionString = string.Format( "Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0};Extended Properties=dBase IV", dbfPath );

			// Create query string
			string queryString = string.Format( "SELECT * FROM [{0}]", dbfName.Replace( "]", "" ) );

			// Open the connection
			OleDbConnection cn = new OleDbConnection( connectionString );
			OleDbDataReader dr = null;
			try
			{
				cn.Open();

				// Read all the records
				OleDbCommand cmd = new OleDbCommand( queryString, cn );
				dr = cmd.ExecuteReader();

				// Create the data table
				DataTable dt = new DataTable( dbfName );

				// Join the schema
				DataTable sc = dr.GetSchemaTable();
				foreach( DataRow row in sc.Rows )
				{
					// Create a new column
					DataColumn column = dt.Columns.Add();
					column.ColumnName = (string)row["ColumnName"];
					column.DataType = (Type)row["DataType"];

					// Set the maximum length
					if( column.DataType == typeof( string ) )
					{
						// String columns keep the field width from the schema, so longer values
						// assigned later are rejected by the DataTable.
						column.MaxLength = (int)row["ColumnSize"];
					}
				}

				// Join the data
				while( dr.Read() )
				{
					// A record counts as deleted when every column converts to an empty string. Such
					// rows are dropped, and so is any genuinely all-blank record.
					bool notDeleted = false;	// Flag whether row has been deleted
					DataRow row = dt.NewRow();	// Create a new row

					// Read each column in the row
					foreach( DataColumn column in dt.Columns )
					{
						// Retreive the data
						row[column] = dr[column.ColumnName];

						// Check for deleted rows
						if( row[column].ToString().Length > 0 )
						{
							notDeleted = true;
						}
					}

					// Only add the row if it hasn't been deleted
					if( notDeleted )
					{
						dt.Rows.Add( row );
					}
				}

				// Done
				return dt;
			}
			finally
			{
				// Close the connection
				if( null != dr )
				{
					dr.Close();
				}
				cn.Close();
			}
		}	
	}
}
