/*
 * Tests the Excel imports of EncryptSalary against the workbooks in data/. Imported rows are found
 * by this test's importing user and by each known employee, then decrypted for comparison. The
 * tests expect 1 from each import of a workbook that exists, and 2 for an empty path.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace EncryptData.Tests
{
    //data/下的工作簿由同名CSV用python3 ../shared/xlsx.py生成，各有两个已知员工T001、T002和一个未知员工T999(跳过)
    public class ImportTests
    {
        /// <summary>
        /// xUnit creates this class anew for each test, so these initializers give every test new
        /// T001 and T002 ids and its own user.
        /// </summary>
        private readonly Guid first = Db.AddEmployee("T001");
        private readonly Guid second = Db.AddEmployee("T002");
        private readonly Guid user = Guid.NewGuid();

        //导入的两行(T001、T002)，解密后；导入人写入的行正是这两行
        private DataRow[] Imported(string table, string employeeColumn)
        {
            // Exactly two rows carry this AddUser, so the T999 row was skipped and no row was
            // added twice.
            Assert.Equal(2, Db.Rows(table, "AddUser", user).Rows.Count);
            // Single also fails if either employee got more than one row.
            return new[] { first, second }.Select(e => Db.Decrypted(table, employeeColumn, e).Rows.Cast<DataRow>().Single()).ToArray();
        }

        [Fact]
        public void SaveUploadBaseDataImportsAndUpdatesOnASecondRun()
        {
            // An empty path is expected to return 2.
            Assert.Equal(2, EncryptSalary.SaveUploadBaseData("", user));
            Assert.Equal(1, EncryptSalary.SaveUploadBaseData("data/BaseSalary.xlsx", user));
            // Importing the same workbook again must update, so the two-row check in Imported
            // still holds.
            Assert.Equal(1, EncryptSalary.SaveUploadBaseData("data/BaseSalary.xlsx", user));
            DataRow[] rows = Imported("salBaseSalary", "EmployeeID");
            Assert.Equal(new object[] { "5000", "5200", new DateTime(2024, 12, 31) }, Db.Values(rows[0], "BaseSalary", "BaseSalaryHou", "ExpireDate"));
            Assert.Equal(new object[] { "6000", "6000" }, Db.Values(rows[1], "BaseSalary", "BaseSalaryHou"));
        }

        [Fact]
        public void SaveUploadOvertimeFeeDataComputesTheTotal()
        {
            Assert.Equal(1, EncryptSalary.SaveUploadOvertimeFeeData("data/OvertimeFee.xlsx", user));
            DataRow[] rows = Imported("salOvertimeFee", "EmployeeID");
            string[] columns = { "workDayOvertimeFee", "weekDayOvertimeFee", "holidayOvertimeFee", "dutyFee", "meetingsOvertimeFee", "overtimeFeeTotal", "month" };
            // T001's total, 100+200+300+50+25.5 = 675.5, is computed on import, and month comes
            // back as the int 3; for T002, 10+20+30+40+50 = 150.
            Assert.Equal(new object[] { "100", "200", "300", "50", "25.5", "675.5", 3 }, Db.Values(rows[0], columns));
            Assert.Equal(new object[] { "10", "20", "30", "40", "50", "150", 3 }, Db.Values(rows[1], columns));
        }

        [Fact]
        public void SaveUpLoadLargeClassBonusDataImports()
        {
            Assert.Equal(1, EncryptSalary.SaveUpLoadLargeClassBonusData("data/LargeClassBonus.xlsx", user));
            DataRow[] rows = Imported("salLargeClassBonus", "EmployeeID");
            Assert.Equal(new object[] { "800", 2024, 4 }, Db.Values(rows[0], "largeClassBonus", "year", "month"));
            // A decimal amount survives as the text 900.5.
            Assert.Equal("900.5", rows[1]["largeClassBonus"]);
        }

        [Fact]
        public void SaveUpLoadBasicSubsidyDataTotalsAllButTheFixedSubsidy()
        {
            Assert.Equal(1, EncryptSalary.SaveUpLoadBasicSubsidyData("data/BasicSubsidy.xlsx", user));
            DataRow[] rows = Imported("salBasicSubsidy", "EmployeeID");
            string[] columns = { "houseSubsidy", "communicationSubsidy", "diningSubsidy", "travelSubsidy", "otherSubsidy", "fixedSubsidy", "subsidyTotal", "endDate" };
            // 1000+200+300+400+50 = 1950, which leaves out the fixed 600.
            Assert.Equal(new object[] { "1000", "200", "300", "400", "50", "600", "1950", new DateTime(2024, 12, 31) }, Db.Values(rows[0], columns));
            // For T002, 1+2+3+4+5 = 15 without the fixed 6, and endDate comes back as 1900-01-01.
            Assert.Equal(new object[] { "1", "2", "3", "4", "5", "6", "15", new DateTime(1900, 1, 1) }, Db.Values(rows[1], columns));
        }

        [Fact]
        public void SaveUpLoadPerformanceBonusDataComputesTheTotal()
        {
            Assert.Equal(1, EncryptSalary.SaveUpLoadPerformanceBonusData("data/PerformanceBonus.xlsx", user));
            DataRow[] rows = Imported("salPerformanceBonus", "EmployeeID");
            string[] columns = { "projectBonus", "quarterBonus", "yearendBonus", "otherBonus", "bonusTotal", "month" };
            // 1000+2000+3000+400 = 6400, and for T002 1+2+3+4 = 10.
            Assert.Equal(new object[] { "1000", "2000", "3000", "400", "6400", 5 }, Db.Values(rows[0], columns));
            Assert.Equal(new object[] { "1", "2", "3", "4", "10", 5 }, Db.Values(rows[1], columns));
        }

        [Fact]
        public void SaveUpLoadSalaryReissueDataImports()
        {
            Assert.Equal(1, EncryptSalary.SaveUpLoadSalaryReissueData("data/SalaryReissue.xlsx", user));
            DataRow[] rows = Imported("salSalaryReissue", "EmployeeId");
            string[] columns = { "reissueSum", "reissueYear", "reissueMonth", "year", "month" };
            // reissueYear/reissueMonth and year/month come from separate columns; both rows share
            // year 2024 and month 6.
            Assert.Equal(new object[] { "1200", 2024, 1, 2024, 6 }, Db.Values(rows[0], columns));
            Assert.Equal(new object[] { "800.5", 2024, 2, 2024, 6 }, Db.Values(rows[1], columns));
        }
    }
}
