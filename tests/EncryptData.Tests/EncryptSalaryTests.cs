/*
 * Tests EncryptSalary against the live test database: the encryption helpers, each Save method's
 * insert-then-update behaviour and computed totals, password storage, error logging on failure,
 * and RandomString. Most tests start from a new random employee id, so rows left by earlier runs
 * do not disturb their Single and row-count checks. Results are read back through Db.Rows for raw
 * ciphertext or Db.Decrypted for plain values.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace EncryptData.Tests
{
    public class EncryptSalaryTests
    {
        [Fact]
        public void EncryptIsTripleDesUnderTheRecordIdAndDecryptReversesIt()
        {
            string id = "6cdf2e3c-0a3d-4e2b-9c51-f0a2b3c4d5e6";
            // openssl enc -des-ede-cbc -K 6CDF2E3C0A3D4E2B9C51F0A2B3C4D5E6 -iv (hex of "DES3_SEC") -base64
            Assert.Equal("FPXbtrNdBjU=", EncryptSalary.Encrypt("5000", id));
            Assert.Equal("5000", EncryptSalary.Decrypt("FPXbtrNdBjU=", id));
            // Encrypting under another record's id gives different text, so a ciphertext decrypts
            // only with its own row's id.
            Assert.NotEqual("FPXbtrNdBjU=", EncryptSalary.Encrypt("5000", Guid.NewGuid().ToString()));
            // A blank value, or an empty or null id, yields null instead of ciphertext.
            Assert.Null(EncryptSalary.Encrypt(" ", id));
            Assert.Null(EncryptSalary.Encrypt("5000", ""));
            Assert.Null(EncryptSalary.Decrypt("FPXbtrNdBjU=", null));
        }

        [Fact]
        public void DecryptListsDecryptsSalaryResultItemsButNotTheirKeys()
        {
            string id = Guid.NewGuid().ToString();
            DataTable dt = new DataTable();
            dt.Columns.Add("ID");
            dt.Columns.Add("EmployeeCode");
            dt.Columns.Add("BaseItem");
            dt.Columns.Add("Bonus");
            // Row 0 is encrypted under its own ID and has an empty Bonus. Row 1 has an empty ID,
            // and the test expects its BaseItem to stay as is.
            dt.Rows.Add(id, "T001", EncryptSalary.Encrypt("5000", id), "");
            dt.Rows.Add("", "T002", "cipher", "x");
            // Copy gives an independent table, so the same data can be passed under a table name
            // that DecryptLists should leave alone.
            DataTable other = dt.Copy();
            EncryptSalary.DecryptLists("v_salEmployeeSalaryResult", dt);
            EncryptSalary.DecryptLists("hrEmployee", other);
            // ID and EmployeeCode come back unchanged, the cipher column becomes 5000, and the
            // empty Bonus stays empty.
            Assert.Equal(new object[] { id, "T001", "5000", "" }, dt.Rows[0].ItemArray);
            Assert.Equal("cipher", dt.Rows[1]["BaseItem"]);
            // Under the hrEmployee name nothing is decrypted.
            Assert.Equal(EncryptSalary.Encrypt("5000", id), other.Rows[0]["BaseItem"]);
        }

        [Fact]
        public void SaveBaseDataInsertsThenUpdatesTheSameRecord()
        {
            string e = Guid.NewGuid().ToString();
            // Inserts with coefficient 1.5; the stored BaseSalary must then differ from the plain
            // 5000.
            Assert.True(EncryptSalary.SaveBaseData(e, "5000", "5200", "2024-01-01", "2024-12-31", Db.User, "1.5"));
            Assert.NotEqual("5000", Db.Rows("salBaseSalary", "EmployeeID", e).Rows[0]["BaseSalary"]);
            // A second save for the same employee is expected to update the one row, taking x as
            // the coefficient and 4000 as the extra positive base salary argument.
            Assert.True(EncryptSalary.SaveBaseData(e, "5500", "5700", "2024-01-01", "2024-12-31", Db.User, "x", "4000"));
            DataTable dt = Db.Decrypted("salBaseSalary", "EmployeeID", e);
            Assert.Single(dt.Rows);
            Assert.Equal("5500", dt.Rows[0]["BaseSalary"]);
            Assert.Equal("5700", dt.Rows[0]["BaseSalaryHou"]);
            Assert.Equal("4000", dt.Rows[0]["PositiveBaseSalary"]);
            // After x, the coefficient reads back as 1, not the earlier 1.5.
            Assert.Equal(1m, dt.Rows[0]["CommissionCoff"]);
            // The 2024-12-31 text comes back as a DateTime.
            Assert.Equal(new DateTime(2024, 12, 31), dt.Rows[0]["ExpireDate"]);
        }

        [Fact]
        public void SaveBaseDataLeavesAnUnreadableExpireDateEmpty()
        {
            string e = Guid.NewGuid().ToString();
            // An empty expire date string is expected to be stored as NULL rather than fail the
            // save.
            Assert.True(EncryptSalary.SaveBaseData(e, "5000", "5200", "2024-01-01", "", Db.User, "1", "4000"));
            DataTable dt = Db.Decrypted("salBaseSalary", "EmployeeID", e);
            Assert.Equal(DBNull.Value, dt.Rows[0]["ExpireDate"]);
            Assert.Equal("4000", dt.Rows[0]["PositiveBaseSalary"]);
        }

        [Fact]
        public void SaveInterceptionSalaryAddsWithoutIdAndUpdatesById()
        {
            string e = Guid.NewGuid().ToString();
            // A null id means insert; the update step reads the generated InterceptionId back from
            // the stored row.
            Assert.True(EncryptSalary.SaveInterceptionSalary(null, e, 2024, 3, "300", "first", Db.User));
            string id = Db.Rows("salSalaryInterception", "EmployeeId", e).Rows[0]["InterceptionId"].ToString();
            // Passing that id updates the same row with a new month, amount and description.
            Assert.True(EncryptSalary.SaveInterceptionSalary(id, e, 2024, 4, "450", "second", Db.User));
            DataTable dt = Db.Decrypted("salSalaryInterception", "EmployeeId", e);
            Assert.Single(dt.Rows);
            Assert.Equal("450", dt.Rows[0]["InterceptionSum"]);
            Assert.Equal(4, dt.Rows[0]["month"]);
            Assert.Equal("second", dt.Rows[0]["Des"]);
        }

        [Fact]
        public void SaveReissueSalaryAddsWithoutIdAndUpdatesById()
        {
            string e = Guid.NewGuid().ToString();
            // An empty id also means insert.
            Assert.True(EncryptSalary.SaveReissueSalary("", e, 2024, 6, 2024, 1, "1200", "first", Db.User));
            string id = Db.Rows("salSalaryReissue", "EmployeeId", e).Rows[0]["reissueId"].ToString();
            // The update moves both periods, month 6 to 7 and reissue month 1 to 2.
            Assert.True(EncryptSalary.SaveReissueSalary(id, e, 2024, 7, 2024, 2, "1300", "second", Db.User));
            DataTable dt = Db.Decrypted("salSalaryReissue", "EmployeeId", e);
            Assert.Single(dt.Rows);
            Assert.Equal("1300", dt.Rows[0]["reissueSum"]);
            Assert.Equal(2, dt.Rows[0]["reissueMonth"]);
        }

        [Fact]
        public void SaveOvertimeFeeKeepsItsTotalAndUpdatesTheMonth()
        {
            string e = Guid.NewGuid().ToString();
            // 100+200+300+50+25.5 = 675.5, kept as text after decryption.
            Assert.True(EncryptSalary.SaveOvertimeFee(e, "100", "200", "300", "50", "25.5", "2024", "3", "march", Db.User));
            DataTable dt = Db.Decrypted("salOvertimeFee", "EmployeeID", e);
            Assert.Equal(new object[] { "100", "200", "300", "50", "25.5", "675.5" },
                Db.Values(dt.Rows[0], "workDayOvertimeFee", "weekDayOvertimeFee", "holidayOvertimeFee", "dutyFee", "meetingsOvertimeFee", "overtimeFeeTotal"));
            // a figure that is not a number leaves the total unset, not the old one
            Assert.True(EncryptSalary.SaveOvertimeFee(e, "100", "200", "300", "", "25.5", "2024", "3", "again", Db.User));
            dt = Db.Decrypted("salOvertimeFee", "EmployeeID", e);
            // The employee, year and month are the same, so the second save replaced the row
            // rather than adding one.
            Assert.Single(dt.Rows);
            // The blank dutyFee is stored as NULL, not as an encrypted empty string.
            Assert.Equal(DBNull.Value, dt.Rows[0]["dutyFee"]);
            Assert.Equal(DBNull.Value, dt.Rows[0]["overtimeFeeTotal"]);
            Assert.Equal("again", dt.Rows[0]["des"]);
        }

        [Fact]
        public void SaveBasicSubsidyTotalsAllButTheFixedSubsidy()
        {
            string e = Guid.NewGuid().ToString();
            Assert.True(EncryptSalary.SaveBasicSubsidy(e, "1000", "200", "300", "400", "50", "600", "2024-01-01", "2024-12-31", "", Db.User));
            // New start and end dates still replace the single row for this employee.
            Assert.True(EncryptSalary.SaveBasicSubsidy(e, "1000", "200", "300", "400", "60", "600", "2025-01-01", "2025-12-31", "new", Db.User));
            DataTable dt = Db.Decrypted("salBasicSubsidy", "EmployeeID", e);
            Assert.Single(dt.Rows);
            Assert.Equal("60", dt.Rows[0]["otherSubsidy"]);
            Assert.Equal("600", dt.Rows[0]["fixedSubsidy"]);
            // 1000+200+300+400+60 = 1960; counting fixedSubsidy 600 as well would give 2560.
            Assert.Equal("1960", dt.Rows[0]["subsidyTotal"]);
            Assert.Equal(new DateTime(2025, 1, 1), dt.Rows[0]["startDate"]);
            // A blank communication subsidy leaves subsidyTotal NULL.
            Assert.True(EncryptSalary.SaveBasicSubsidy(e, "1000", "", "300", "400", "60", "600", "2025-01-01", "2025-12-31", "new", Db.User));
            Assert.Equal(DBNull.Value, Db.Decrypted("salBasicSubsidy", "EmployeeID", e).Rows[0]["subsidyTotal"]);
        }

        [Fact]
        public void SaveLargeClassBonusUpdatesTheMonth()
        {
            string e = Guid.NewGuid().ToString();
            Assert.True(EncryptSalary.SaveLargeClassBonus(e, "800", "2024", "4", "april", Db.User));
            // Month 4 again overwrites 800 with 850, and month 5 adds a second row, so two values
            // remain.
            Assert.True(EncryptSalary.SaveLargeClassBonus(e, "850", "2024", "4", "fixed", Db.User));
            Assert.True(EncryptSalary.SaveLargeClassBonus(e, "900", "2024", "5", "may", Db.User));
            DataTable dt = Db.Decrypted("salLargeClassBonus", "EmployeeID", e);
            // Sorting the strings makes the comparison independent of row order.
            Assert.Equal(new object[] { "850", "900" }, dt.Rows.Cast<DataRow>().Select(r => r["largeClassBonus"]).OrderBy(v => v).ToArray());
        }

        [Fact]
        public void SavePerformanceBonusKeepsItsTotal()
        {
            string e = Guid.NewGuid().ToString();
            Assert.True(EncryptSalary.SavePerformanceBonus(e, "1000", "2000", "3000", "400", "2024", "5", "", Db.User));
            DataTable dt = Db.Decrypted("salPerformanceBonus", "EmployeeID", e);
            Assert.Equal(new object[] { "1000", "2000", "3000", "400", "6400" },
                Db.Values(dt.Rows[0], "projectBonus", "quarterBonus", "yearendBonus", "otherBonus", "bonusTotal"));
            // A blank yearendBonus makes bonusTotal NULL.
            Assert.True(EncryptSalary.SavePerformanceBonus(e, "1000", "2000", "", "400", "2024", "5", "", Db.User));
            Assert.Equal(DBNull.Value, Db.Decrypted("salPerformanceBonus", "EmployeeID", e).Rows[0]["bonusTotal"]);
        }

        [Fact]
        public void UserPasswordIsSavedCheckedAndReadBack()
        {
            string user = Guid.NewGuid().ToString();
            // Before any save, the check fails and no password is read back.
            Assert.False(EncryptSalary.CheckUserPwd(user, "anything"));
            Assert.Null(EncryptSalary.GetUserPwd(user));
            // The quotes in the passwords check that they are stored intact; the second save
            // replaces the first.
            Assert.True(EncryptSalary.SaveUserPwd(user, "first'pwd"));
            Assert.True(EncryptSalary.SaveUserPwd(user, "secret'pwd"));
            Assert.True(EncryptSalary.CheckUserPwd(user, "secret'pwd"));
            Assert.False(EncryptSalary.CheckUserPwd(user, "first'pwd"));
            Assert.Equal("secret'pwd", EncryptSalary.GetUserPwd(user));
            // Two saves leave exactly one salSalaryUserJoin row for the user.
            Assert.Equal(1, Db.Rows("salSalaryUserJoin", "UserID", user).Rows.Count);
        }

        [Fact]
        public void AFailedSaveLogsAnErrorRow()
        {
            long baseErrors = Db.ErrorLogCount("SaveBaseData");
            // A non-GUID employee id makes the save return false and write one salSalarylErrorLog
            // row under its method name.
            Assert.False(EncryptSalary.SaveBaseData("not-a-guid", "5000", "5000", "2024-01-01", "2024-12-31", Db.User, "1"));
            Assert.Equal(baseErrors + 1, Db.ErrorLogCount("SaveBaseData"));

            long interceptionErrors = Db.ErrorLogCount("SaveInterceptionSalary");
            // A random id with a null employee id is expected to return false and log once.
            Assert.False(EncryptSalary.SaveInterceptionSalary(Guid.NewGuid().ToString(), null, 2024, 1, "1", "", Db.User));
            Assert.Equal(interceptionErrors + 1, Db.ErrorLogCount("SaveInterceptionSalary"));

            long reissueErrors = Db.ErrorLogCount("SaveReissueSalary");
            // This method logs the error too but, unlike the others, lets the FormatException
            // escape.
            Assert.Throws<FormatException>(() => EncryptSalary.SaveReissueSalary(null, "not-a-guid", 2024, 1, 2024, 1, "1", "", Db.User));
            Assert.Equal(reissueErrors + 1, Db.ErrorLogCount("SaveReissueSalary"));

            long importErrors = Db.ErrorLogCount("SaveUploadBaseData");
            // A workbook path that does not exist gives 0 and one log row.
            Assert.Equal(0, EncryptSalary.SaveUploadBaseData("data/missing.xlsx", Guid.NewGuid()));
            Assert.Equal(importErrors + 1, Db.ErrorLogCount("SaveUploadBaseData"));
        }

        [Fact]
        public void CreateRandomizerDrawsOnlyFromTheChosenGroups()
        {
            // The first flag alone gives digits, the second alone gives punctuation, and the last
            // two together give letters of both cases.
            string digits = RandomString.CreateRandomizer(40, true, false, false, false);
            Assert.Equal(40, digits.Length);
            Assert.True(digits.All(char.IsDigit));
            string letters = RandomString.CreateRandomizer(40, false, false, true, true);
            Assert.True(letters.All(c => c >= 'a' && c <= 'z' || c >= 'A' && c <= 'Z'));
            Assert.Contains(letters, char.IsUpper);
            Assert.Contains(letters, char.IsLower);
            // With 200 characters it is near certain that a sign above z, such as { or ~, appears.
            string signs = RandomString.CreateRandomizer(200, false, true, false, false);
            Assert.True(signs.All(c => c > 32 && c < 127 && !char.IsLetterOrDigit(c)));
            Assert.Contains(signs, c => c > 'z');
            // Length 0 gives an empty string even with every group enabled.
            Assert.Equal("", RandomString.CreateRandomizer(0, true, true, true, true));
        }
    }
}
