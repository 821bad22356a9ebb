/*
 * Helpers the tests share for writing fixtures and reading back what EncryptSalary stored, all
 * through DbSql. Rows returns the raw stored values, and Decrypted runs those same rows through
 * DecryptLists. With parallelization off, tests run one at a time, so their reads and
 * before-and-after counts on the shared database do not interleave.
 */
using System;
using System.Data;
using System.Linq;
using BRARORIA.BLL.Extend;
using BRARORIA.DBModule;
using BRARORIA.EHR.Library;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace EncryptData.Tests
{
    //测试用的数据库读写：数据库由db/start.sh建立
    static class Db
    {
        /// <summary>
        /// One random adding-user id for the whole test run.
        /// </summary>
        internal static readonly string User = Guid.NewGuid().ToString();

        //新增员工，先删掉同编号的旧员工，使导入按编号找到的正是它
        internal static Guid AddEmployee(string code)
        {
            new DbSql().ExecuteSql("delete from hrEmployee where EmployeeCode=@code", new MySqlParameter("@code", code));
            hrEmployee emp = new hrEmployee();
            emp.ID = Guid.NewGuid();
            emp.EmployeeCode = code;
            new BaseBussnies(emp).Insert();
            return emp.ID;
        }

        //某员工在表中存的行（密文）
        internal static DataTable Rows(string table, string employeeColumn, object employeeId)
        {
            // table and employeeColumn are pasted into the SQL, so they must be fixed column and
            // table names. The id is bound as text, so both a Guid and a string work.
            return new DbSql().Query("select * from " + table + " where " + employeeColumn + "=@id",
                new MySqlParameter("@id", employeeId.ToString()));
        }

        //表中存的行，经DecryptLists解密后
        internal static DataTable Decrypted(string table, string employeeColumn, object employeeId)
        {
            DataTable dt = Rows(table, employeeColumn, employeeId);
            EncryptSalary.DecryptLists(table, dt);
            return dt;
        }

        //一行中几列的值
        internal static object[] Values(DataRow row, params string[] columns)
        {
            return columns.Select(c => row[c]).ToArray();
        }

        internal static long ErrorLogCount(string methodName)
        {
            // count(*) always returns one row, so GetSingle never gives null here and the cast to
            // long is sound.
            return (long)new DbSql().GetSingle("select count(*) from salSalarylErrorLog where methodName=@m",
                new MySqlParameter("@m", methodName));
        }
    }
}
