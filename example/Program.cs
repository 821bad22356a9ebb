/*
 * Runs a console demonstration against a live database. It inserts an employee through
 * BaseBussnies and saves base salary and overtime figures for that employee with EncryptSalary. It
 * then prints each table's stored rows before and after DecryptLists. Last, it saves a salary
 * password for a fresh user id and checks it with the right and a wrong password. Show reads rows
 * by EmployeeID, so it must run after the saves.
 */
using System;
using System.Data;
using BRARORIA.BLL.Extend;
using BRARORIA.DBModule;
using BRARORIA.EHR.Library;
using EncryptData;
using MySqlConnector;

namespace Example
{
    //在db/start.sh建立的数据库上：新增员工，保存其基本薪酬和加班费，显示密文与解密后的数据，再保存并验证薪酬密码
    class Program
    {
        static void Main()
        {
            hrEmployee emp = new hrEmployee();
            emp.ID = Guid.NewGuid();
            // The time-of-day suffix, such as EX143005, keeps codes apart between runs, though two
            // runs in the same second get the same code.
            emp.EmployeeCode = "EX" + DateTime.Now.ToString("HHmmss");
            new BaseBussnies(emp).Insert();
            string empId = emp.ID.ToString();
            // A random GUID string that serves as the adding user for both saves and as the owner
            // of the password.
            string user = Guid.NewGuid().ToString();
            Console.WriteLine("Employee " + emp.EmployeeCode + " " + empId);

            Console.WriteLine("SaveBaseData: " + EncryptSalary.SaveBaseData(empId, "8000", "8500", "2024-01-01", "2024-12-31", user, "1"));
            Console.WriteLine("SaveOvertimeFee: " + EncryptSalary.SaveOvertimeFee(empId, "100", "200", "300", "50", "25.5", "2024", "3", "March", user));

            Show("salBaseSalary", "ID, BaseSalary, BaseSalaryHou, EffectDate", empId);
            Show("salOvertimeFee", "ID, workDayOvertimeFee, weekDayOvertimeFee, holidayOvertimeFee, dutyFee, meetingsOvertimeFee, overtimeFeeTotal", empId);

            Console.WriteLine("SaveUserPwd: " + EncryptSalary.SaveUserPwd(user, "s3cret"));
            Console.WriteLine("CheckUserPwd(s3cret): " + EncryptSalary.CheckUserPwd(user, "s3cret"));
            Console.WriteLine("CheckUserPwd(wrong): " + EncryptSalary.CheckUserPwd(user, "wrong"));
        }

        //打印员工在表中的行：先是存储的密文，再是DecryptLists解密后的值
        static void Show(string table, string columns, string empId)
        {
            DataTable dt = new DbSql().Query("select " + columns + " from " + table + " where EmployeeID=@id",
                new MySqlParameter("@id", empId));
            Console.WriteLine(table + " as stored:");
            Print(dt);
            EncryptSalary.DecryptLists(table, dt);
            Console.WriteLine(table + " after DecryptLists:");
            Print(dt);
        }

        static void Print(DataTable dt)
        {
            foreach (DataRow row in dt.Rows)
            {
                for (int i = 0; i < dt.Columns.Count; i++)
                    Console.WriteLine("  " + dt.Columns[i].ColumnName + " = " + row[i]);
            }
        }
    }
}
