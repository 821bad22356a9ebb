/*
 * A thin MySQL access layer plus an Excel reader. GetSingle, ExecuteSql and Query each open their
 * own connection from ConnectionString, bind the caller's parameters, run one statement and
 * dispose of everything, so no connection or transaction spans two calls. ReadEcxel is separate:
 * it turns one worksheet into a DataTable of strings whose first row supplies the column names.
 */
using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Text;
using ExcelDataReader;
using MySqlConnector;

namespace BRARORIA.DBModule
{
    public class DbSql
    {
        private static string ConnectionString
        {
            get
            {
                // EHR_DB overrides the connection string; if it is unset, empty or only
                // whitespace, the local default below is used.
                string value = Environment.GetEnvironmentVariable("EHR_DB");
                if (value == null || value.Trim() == string.Empty)
                    value = "Server=localhost;Database=ehr;User ID=ehr;Password=ehr";
                return value;
            }
        }

        //返回查询结果的第一行第一列，无结果时返回null
        public object GetSingle(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                object obj = command.ExecuteScalar();
                // ExecuteScalar gives null when there are no rows and DBNull for a NULL cell. Both
                // come back as null, so a caller should cast the result directly only when a row
                // is certain, as with count(*).
                if (obj == null || obj == DBNull.Value)
                    return null;
                return obj;
            }
        }

        //执行SQL语句，返回影响的行数
        public int ExecuteSql(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            {
                command.Parameters.AddRange(parameters);
                connection.Open();
                return command.ExecuteNonQuery();
            }
        }

        //执行查询语句，返回DataTable
        public DataTable Query(string sql, params MySqlParameter[] parameters)
        {
            using (MySqlConnection connection = new MySqlConnection(ConnectionString))
            using (MySqlCommand command = new MySqlCommand(sql, connection))
            using (MySqlDataAdapter adapter = new MySqlDataAdapter(command))
            {
                command.Parameters.AddRange(parameters);
                DataTable dt = new DataTable();
                // Fill opens and closes the connection itself, which is why Open is not called
                // here.
                adapter.Fill(dt);
                return dt;
            }
        }

        //读取Excel的第sheet个工作表(从1开始)，首行为列名，单元格均为文本，日期为yyyy-MM-dd HH:mm:ss
        public static DataTable ReadEcxel(string fileName, int sheet)
        {
            // Registers code-page encodings so that ExcelDataReader can decode legacy encodings.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
            {
                // Skips sheet-1 result sets; sheet 3 calls NextResult twice. A sheet number past
                // the end returns null, while sheet 0 or 1 reads the first sheet.
                for (int i = 1; i < sheet; i++)
                {
                    if (!reader.NextResult())
                        return null;
                }
                DataTable dt = new DataTable();
                // An empty sheet yields a table with no columns.
                if (!reader.Read())
                    return dt;
                for (int i = 0; i < reader.FieldCount; i++)
                    dt.Columns.Add(CellText(reader.GetValue(i)));
                while (reader.Read())
                {
                    DataRow row = dt.NewRow();
                    // Each row reads only as many cells as the header has.
                    for (int i = 0; i < dt.Columns.Count; i++)
                        row[i] = CellText(reader.GetValue(i));
                    dt.Rows.Add(row);
                }
                return dt;
            }
        }

        /// <summary>
        /// A blank cell becomes an empty string. Dates use the invariant format, such as 2024-12-31
        /// 00:00:00, and numbers use the invariant culture, so 25.5 never turns into 25,5.
        /// </summary>
        private static string CellText(object value)
        {
            if (value == null)
                return string.Empty;
            if (value is DateTime)
                return ((DateTime)value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            return Convert.ToString(value, CultureInfo.InvariantCulture);
        }
    }
}
