/*
 * Stores and reads encrypted salary figures for employees. Every monetary value goes through
 * Encrypt with the owning record's own Guid as the key. DecryptLists reverses this in place on
 * query results, taking each row's key column again. The single-record Save methods and the
 * SaveUpload methods look up an existing record through BaseBussnies, then either encrypt into a
 * new entity with a fresh Guid and Insert it, or re-encrypt under the existing ID and Update it. A
 * separate group of methods keeps a per-user password encrypted with the user ID as key, and every
 * value pasted into a query string passes through SqlText first.
 */
using System;
using System.Linq;
using System.Data;
using BRARORIA.EHR.Library;
using BRARORIA.DBModule;
using BRARORIA.BLL.Extend;
using BRARORIA.DAL.DBExtend;

namespace EncryptData
{
    /// <summary>
    /// Static helper class with no fields, so each method builds its own BaseBussnies or DbSql
    /// instances from its arguments and keeps no state between calls.
    /// </summary>
    public class EncryptSalary
    {
        /// <summary>
        /// Returns null instead of ciphertext when the value or the id is null, empty or whitespace
        /// only, so blank inputs end up stored as null. Because the key comes from the id,
        /// ciphertext can only be read back with the same id, so a record's key Guid must not
        /// change once values are encrypted under it.
        /// </summary>
        public static string Encrypt(string value, string id)
        {
            if (id == null || id.Trim() == string.Empty || value == null || value.Trim() == string.Empty) return null;

            // The key is the id without hyphens: a Guid in its default 36-character form loses its
            // four hyphens and becomes 32 characters.
            string key = id.Replace("-", "");
            // Decrypt passes the identical iv literal; the two must be kept equal for stored
            // values to be read back.
            string iv = "DES3_SECRET_PLACEHOLDER=";
            return DES3.EncryptString(key, iv, value);
        }

        /// <summary>
        /// Mirror of Encrypt with the same blank-input rule returning null, the same key taken from
        /// the id and the same iv, so any value must be decrypted with the id it was encrypted
        /// with.
        /// </summary>
        public static string Decrypt(string value, string id)
        {
            if (id == null || id.Trim() == string.Empty || value == null || value.Trim() == string.Empty) return null;

            string key = id.Replace("-", "");
            string iv = "DES3_SECRET_PLACEHOLDER=";
            return DES3.DecryptString(key, iv, value);
        }

        /// <summary>
        /// Decrypts, in place, the encrypted columns of a query result for the salary entity that
        /// entityName names; a name containing none of the listed entity names leaves the table
        /// untouched. Matching uses Contains, so the name only has to include one of them. Each row
        /// is decrypted with its own key column (ID, InterceptionId or reissueId), which is the
        /// Guid the Save methods encrypted with. The caller's DataTable is changed directly and
        /// nothing is returned.
        /// </summary>
        public static void DecryptLists(string entityName, DataTable dt)
        {
            if (entityName.Contains("salEmployeeSalaryResult") || entityName.Contains("salBaseSalary") ||
                entityName.Contains("salSalaryInterception") || entityName.Contains("salSalaryReissue") ||
                entityName.Contains("salOvertimeFee") || entityName.Contains("salBasicSubsidy") ||
                entityName.Contains("salLargeClassBonus") || entityName.Contains("salPerformanceBonus"))
            {
                // entityName does not change inside the loop, so every row takes the same branch;
                // if a name contained several entity names, the else-if order decides, with
                // salBaseSalary tested first.
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    //员工薪酬项目结果和：基本薪酬数、调出薪酬数、薪酬拦截数、薪酬补发数、加班费数据、基本补助数据、大课奖金、绩效奖金
                    if (entityName.Contains("salBaseSalary"))
                    {
                        #region 员工基本薪酬数解密
                        // The DataRow indexer returns DBNull.Value rather than null for a database
                        // null, so this test does not catch it; DBNull prints as an empty string,
                        // and the Trim check below is what skips such rows.
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = string.Empty;
                        // The column checks let the same code serve queries that select only some
                        // columns. A DBNull cell passes the != null test, reads as an empty
                        // string, and Decrypt writes null back for it.
                        if (dt.Columns.Contains("BaseSalary") && dt.Rows[i]["BaseSalary"]!=null)
                        {
                            data = dt.Rows[i]["BaseSalary"].ToString();
                            // The decrypted text replaces the ciphertext in the same cell, so
                            // later readers of the table see plain figures.
                            dt.Rows[i]["BaseSalary"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("BaseSalaryHou") && dt.Rows[i]["BaseSalaryHou"] != null)
                        {
                            data = dt.Rows[i]["BaseSalaryHou"].ToString();
                            dt.Rows[i]["BaseSalaryHou"] = EncryptSalary.Decrypt(data, p);
                        }
                        #endregion
                    }
                    else if (entityName.Contains("salSalaryInterception") && dt.Rows[i]["InterceptionSum"] != null)//薪酬拦截数据
                    {
                        #region 薪酬拦截数据
                        // Interception rows are keyed by InterceptionId rather than ID, the same
                        // Guid SaveInterceptionSalary passes to Encrypt.
                        if (dt.Rows[i]["InterceptionId"] == null) continue;
                        string p = dt.Rows[i]["InterceptionId"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        // A DBNull sum reads as an empty string here, and Decrypt returns null for
                        // it.
                        string data = dt.Rows[i]["InterceptionSum"].ToString();
                        dt.Rows[i]["InterceptionSum"] = EncryptSalary.Decrypt(data, p);
                        #endregion
                    }
                    else if (entityName.Contains("salSalaryReissue") && dt.Rows[i]["reissueSum"] != null)
                    {
                        #region 薪酬补发数据
                        // Reissue rows use reissueId as key, the Guid that SaveReissueSalary and
                        // SaveUpLoadSalaryReissueData encrypt with.
                        if (dt.Rows[i]["reissueId"] == null) continue;
                        string p = dt.Rows[i]["reissueId"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = dt.Rows[i]["reissueSum"].ToString();
                        dt.Rows[i]["reissueSum"] = EncryptSalary.Decrypt(data, p);
                        #endregion
                    }
                    else if (entityName.Contains("salEmployeeSalaryResult"))
                    {
                        #region 薪酬项目内容解密
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        // Unlike the other branches, this one decrypts every column except the
                        // fixed list of identifying and descriptive columns below. Any plain-text
                        // column added to this result therefore has to join that list, or its
                        // value will be passed to Decrypt.
                        for (int j = 0; j < dt.Columns.Count; j++)
                        {
                            if (dt.Columns[j].ColumnName == "ID" || dt.Columns[j].ColumnName == "EmployeeID" ||
                                dt.Columns[j].ColumnName == "AddUser" || dt.Columns[j].ColumnName == "DeptID" ||
                                dt.Columns[j].ColumnName == "YearMonth" || dt.Columns[j].ColumnName == "EmployeeCode" ||
                                dt.Columns[j].ColumnName == "CName" || dt.Columns[j].ColumnName == "DeptName" ||
                                dt.Columns[j].ColumnName == "PostName" || dt.Columns[j].ColumnName == "DeptPath" ||
                                dt.Columns[j].ColumnName == "RowNumber")
                                continue;
                            // Empty cells, DBNull included, are skipped and left as they are, so
                            // here they are not turned into null as in the named-column branches.
                            string o = dt.Rows[i][j].ToString();
                            if (o == string.Empty)
                                continue;
                            dt.Rows[i][j] = EncryptSalary.Decrypt(o, p);
                        }
                        #endregion
                    }
                    else if (entityName.Contains("salOvertimeFee"))
                    {
                        #region 员工加班费数据解密
                        // The overtime columns, the stored total included, were all encrypted with
                        // the row's ID by SaveOvertimeFee and SaveUploadOvertimeFeeData.
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = string.Empty;
                        // Only the column's presence is checked here, so a DBNull cell becomes an
                        // empty string and Decrypt writes null back.
                        if (dt.Columns.Contains("workDayOvertimeFee"))
                        {
                            data = dt.Rows[i]["workDayOvertimeFee"].ToString();
                            dt.Rows[i]["workDayOvertimeFee"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("weekDayOvertimeFee"))
                        {
                            data = dt.Rows[i]["weekDayOvertimeFee"].ToString();
                            dt.Rows[i]["weekDayOvertimeFee"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("holidayOvertimeFee"))
                        {
                            data = dt.Rows[i]["holidayOvertimeFee"].ToString();
                            dt.Rows[i]["holidayOvertimeFee"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("dutyFee"))
                        {
                            data = dt.Rows[i]["dutyFee"].ToString();
                            dt.Rows[i]["dutyFee"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("meetingsOvertimeFee"))
                        {
                            data = dt.Rows[i]["meetingsOvertimeFee"].ToString();
                            dt.Rows[i]["meetingsOvertimeFee"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("overtimeFeeTotal"))
                        {
                            data = dt.Rows[i]["overtimeFeeTotal"].ToString();
                            dt.Rows[i]["overtimeFeeTotal"] = EncryptSalary.Decrypt(data, p);
                        }
                        #endregion
                    }
                    else if (entityName.Contains("salBasicSubsidy"))
                    {
                        #region 员工基本补助数据解密
                        // Same ID keying as the other branches; fixedSubsidy is decrypted like the
                        // rest even though the Save methods leave it out of subsidyTotal.
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = string.Empty;
                        if (dt.Columns.Contains("houseSubsidy"))
                        {
                            data = dt.Rows[i]["houseSubsidy"].ToString();
                            dt.Rows[i]["houseSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("communicationSubsidy"))
                        {
                            data = dt.Rows[i]["communicationSubsidy"].ToString();
                            dt.Rows[i]["communicationSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("diningSubsidy"))
                        {
                            data = dt.Rows[i]["diningSubsidy"].ToString();
                            dt.Rows[i]["diningSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("travelSubsidy"))
                        {
                            data = dt.Rows[i]["travelSubsidy"].ToString();
                            dt.Rows[i]["travelSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("otherSubsidy"))
                        {
                            data = dt.Rows[i]["otherSubsidy"].ToString();
                            dt.Rows[i]["otherSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("subsidyTotal"))
                        {
                            data = dt.Rows[i]["subsidyTotal"].ToString();
                            dt.Rows[i]["subsidyTotal"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("fixedSubsidy"))
                        {
                            data = dt.Rows[i]["fixedSubsidy"].ToString();
                            dt.Rows[i]["fixedSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        #endregion
                    }
                    else if (entityName.Contains("salLargeClassBonus"))
                    {
                        #region 员工大课奖金解密
                        // A single encrypted column, keyed by the row's ID as written by the large
                        // class bonus Save methods.
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = string.Empty;
                        if (dt.Columns.Contains("largeClassBonus"))
                        {
                            data = dt.Rows[i]["largeClassBonus"].ToString();
                            dt.Rows[i]["largeClassBonus"] = EncryptSalary.Decrypt(data, p);
                        }
                        #endregion
                    }
                    else if (entityName.Contains("salPerformanceBonus"))
                    {
                        #region 员工绩效奖金解密
                        // communicationSubsidy is also decrypted when a performance bonus result
                        // contains it; the bonus Save methods in this class write only the four
                        // bonus parts and bonusTotal.
                        if (dt.Rows[i]["ID"] == null) continue;
                        string p = dt.Rows[i]["ID"].ToString();
                        if (p.Trim() == string.Empty) continue;
                        string data = string.Empty;
                        if (dt.Columns.Contains("projectBonus"))
                        {
                            data = dt.Rows[i]["projectBonus"].ToString();
                            dt.Rows[i]["projectBonus"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("communicationSubsidy"))
                        {
                            data = dt.Rows[i]["communicationSubsidy"].ToString();
                            dt.Rows[i]["communicationSubsidy"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("quarterBonus"))
                        {
                            data = dt.Rows[i]["quarterBonus"].ToString();
                            dt.Rows[i]["quarterBonus"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("yearendBonus"))
                        {
                            data = dt.Rows[i]["yearendBonus"].ToString();
                            dt.Rows[i]["yearendBonus"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("otherBonus"))
                        {
                            data = dt.Rows[i]["otherBonus"].ToString();
                            dt.Rows[i]["otherBonus"] = EncryptSalary.Decrypt(data, p);
                        }
                        if (dt.Columns.Contains("bonusTotal"))
                        {
                            data = dt.Rows[i]["bonusTotal"].ToString();
                            dt.Rows[i]["bonusTotal"] = EncryptSalary.Decrypt(data, p);
                        }
                        #endregion
                    }
                }
            }
        }

        /// <summary>
        /// Upserts one base salary record. An existing row is found by matching EmployeeID,
        /// EffectDate and ExpireDate as passed; otherwise a new one is created. Both salary figures
        /// are encrypted under the record's own ID. Returns true on success. Any exception, such as
        /// a malformed EmployeeID or AddUser Guid or an unparsable EffectDate, is logged and turns
        /// into false.
        /// </summary>
        public static bool SaveBaseData(string EmployeeID, string BaseSalary, string BaseSalaryHou,
            string EffectDate, string ExpireDate, string AddUser, string coff)
        {
            try
            {
                // This instance is handed to BaseBussnies, and the variable is then overwritten by
                // the lookup result on the next statement.
                BRARORIA.EHR.Library.salBaseSalary baseData = new salBaseSalary();
                BaseBussnies bll = new BaseBussnies(baseData);
                // The dates go into the condition as quoted text after SqlText doubles any quotes;
                // the database decides how that text compares with the stored dates.
                baseData = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "' and EffectDate='" +
                    SqlText(EffectDate) + "' and ExpireDate='" + SqlText(ExpireDate) + "'") as BRARORIA.EHR.Library.salBaseSalary;
                // A null result, including one of another type turned into null by the as cast, is
                // treated as no existing record.
                if (baseData == null)
                {
                    baseData = new salBaseSalary();
                    // The ID has to be assigned before the Encrypt calls below, since its string
                    // form is the key.
                    baseData.ID = System.Guid.NewGuid();
                    baseData.EmployeeID = new Guid(EmployeeID);
                    // A blank BaseSalary or BaseSalaryHou makes Encrypt return null, which is
                    // stored as is.
                    baseData.BaseSalary = Encrypt(BaseSalary, baseData.ID.ToString());
                    baseData.BaseSalaryHou = Encrypt(BaseSalaryHou, baseData.ID.ToString());
                    baseData.EffectDate = DateTime.Parse(EffectDate);

                    // decimal.TryParse sets coffVal to 0 when it fails, so the explicit reset is
                    // what makes 1 the default: coff "1.25" gives 1.25, while "", null or "abc"
                    // give 1.
                    decimal coffVal = 1;
                    if (!decimal.TryParse(coff, out coffVal)) coffVal = 1;
                    baseData.CommissionCoff = coffVal;

                    // A blank or unparsable ExpireDate is ignored by the empty catch, leaving
                    // ExpireDate at the new entity's initial value, while the lookup above still
                    // used the text as given.
                    try
                    {
                        baseData.ExpireDate = DateTime.Parse(ExpireDate);
                    }
                    catch
                    { }
                    // AddTime and AddUser are set only on insert; the update branch keeps the
                    // creator and time already stored.
                    baseData.AddTime = DateTime.Now;
                    baseData.AddUser = new Guid(AddUser);
                    bll.Insert(baseData);
                }
                else
                {
                    // Re-encrypts under the existing ID, so the row stays readable by DecryptLists
                    // with the same key.
                    baseData.BaseSalary = Encrypt(BaseSalary, baseData.ID.ToString());
                    baseData.BaseSalaryHou = Encrypt(BaseSalaryHou, baseData.ID.ToString());
                    baseData.EffectDate = DateTime.Parse(EffectDate);
                    decimal coffVal = 1;
                    if (!decimal.TryParse(coff, out coffVal)) coffVal = 1;
                    baseData.CommissionCoff = coffVal;
                    try
                    {
                        // On update a bad ExpireDate keeps the value already loaded from the
                        // database.
                        baseData.ExpireDate = DateTime.Parse(ExpireDate);
                    }
                    catch
                    { }
                    bll.Update(baseData);
                }

                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    // Records the failure in salSalarylErrorLog with the namespace, full class
                    // name and method name taken by reflection; both SaveBaseData overloads report
                    // the same method name, so the log cannot tell them apart.
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    // Insert is called without an argument on the BaseBussnies built around
                    // newsalarylog.
                    bll.Insert();
                }
                catch
                { }
                // A failure while logging is swallowed by the empty catch, so the caller still
                // gets false instead of a second exception.
                return false;
            }
        }

        /// <summary>
        /// Same flow as the other SaveBaseData overload with PositiveBaseSalary added. That value
        /// is assigned as passed, not through Encrypt, and DecryptLists leaves it alone because it
        /// only decrypts BaseSalary and BaseSalaryHou.
        /// </summary>
        public static bool SaveBaseData(string EmployeeID, string BaseSalary, string BaseSalaryHou,
          string EffectDate, string ExpireDate, string AddUser, string coff,string PositiveBaseSalary)
        {
            try
            {
                BRARORIA.EHR.Library.salBaseSalary baseData = new salBaseSalary();
                BaseBussnies bll = new BaseBussnies(baseData);
                // PositiveBaseSalary is not part of the match, so two calls differing only in it
                // update the same row.
                baseData = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "' and EffectDate='" +
                    SqlText(EffectDate) + "' and ExpireDate='" + SqlText(ExpireDate) + "'") as BRARORIA.EHR.Library.salBaseSalary;
                if (baseData == null)
                {
                    baseData = new salBaseSalary();
                    baseData.ID = System.Guid.NewGuid();
                    baseData.EmployeeID = new Guid(EmployeeID);
                    baseData.BaseSalary = Encrypt(BaseSalary, baseData.ID.ToString());
                    baseData.BaseSalaryHou = Encrypt(BaseSalaryHou, baseData.ID.ToString());
                    baseData.PositiveBaseSalary = PositiveBaseSalary;
                    baseData.EffectDate = DateTime.Parse(EffectDate);

                    decimal coffVal = 1;
                    if (!decimal.TryParse(coff, out coffVal)) coffVal = 1;
                    baseData.CommissionCoff = coffVal;

                    try
                    {
                        baseData.ExpireDate = DateTime.Parse(ExpireDate);
                    }
                    catch
                    { }
                    baseData.AddTime = DateTime.Now;
                    baseData.AddUser = new Guid(AddUser);
                    bll.Insert(baseData);
                }
                else
                {
                    baseData.BaseSalary = Encrypt(BaseSalary, baseData.ID.ToString());
                    baseData.BaseSalaryHou = Encrypt(BaseSalaryHou, baseData.ID.ToString());
                    baseData.EffectDate = DateTime.Parse(EffectDate);
                    // On update PositiveBaseSalary is overwritten with whatever is passed, null
                    // included.
                    baseData.PositiveBaseSalary = PositiveBaseSalary;
                    decimal coffVal = 1;
                    if (!decimal.TryParse(coff, out coffVal)) coffVal = 1;
                    baseData.CommissionCoff = coffVal;
                    try
                    {
                        baseData.ExpireDate = DateTime.Parse(ExpireDate);
                    }
                    catch
                    { }
                    bll.Update(baseData);
                }

                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Saves one intercepted salary amount for a year and month. A non-empty id selects update
        /// mode: the record is loaded by that id and its year, month, amount and description are
        /// replaced. Otherwise a new record with a fresh InterceptionId is inserted. empId and
        /// AddUser are read only when inserting. Returns false after logging on any exception.
        /// </summary>
        public static bool SaveInterceptionSalary(string id, string empId, int year, int month, string salary, string des, string AddUser)
        {
            try
            {
                salSalaryInterception dataInfo = new salSalaryInterception();
                BaseBussnies bll = new BaseBussnies(dataInfo);
                if (id != null && id != string.Empty)
                {
                    // If the lookup yields null, the next line throws, and the catch turns that
                    // into a logged false.
                    dataInfo = bll.GetEntityById(id) as BRARORIA.EHR.Library.salSalaryInterception;
                    dataInfo.year = year;
                    dataInfo.month = month;
                    // Flag is reset to 0 on every save, on update as well as on insert.
                    dataInfo.Flag = 0;
                    // The amount is keyed by InterceptionId, the column DecryptLists reads for
                    // this entity.
                    dataInfo.InterceptionSum = Encrypt(salary, dataInfo.InterceptionId.ToString());
                    dataInfo.Des = des;
                    bll.Update(dataInfo);
                }
                else
                {
                    // InterceptionId is set first because Encrypt below uses it as the key.
                    dataInfo.InterceptionId = System.Guid.NewGuid();
                    dataInfo.EmployeeId = new Guid(empId);
                    dataInfo.year = year;
                    dataInfo.month = month;
                    dataInfo.Flag = 0;
                    dataInfo.InterceptionSum = Encrypt(salary, dataInfo.InterceptionId.ToString());
                    dataInfo.Des = des;
                    dataInfo.AddTime = DateTime.Now;
                    dataInfo.AddUser = new Guid(AddUser);
                    bll.Insert(dataInfo);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Same insert-or-update shape as SaveInterceptionSalary, with reissueYear and reissueMonth
        /// added and reissueId as the encryption key. Unlike the other Save methods it never
        /// returns false: after logging, the exception is thrown again to the caller.
        /// </summary>
        public static bool SaveReissueSalary(string id, string empId, int year, int month, int reissueYear, int reissueMonth, string salary, string des, string AddUser)
        {
            try
            {
                salSalaryReissue dataInfo = new salSalaryReissue();
                BaseBussnies bll = new BaseBussnies(dataInfo);
                if (id != null && id != string.Empty)
                {
                    dataInfo = bll.GetEntityById(id) as BRARORIA.EHR.Library.salSalaryReissue;
                    dataInfo.year = year;
                    dataInfo.month = month;
                    dataInfo.reissueYear = reissueYear;
                    dataInfo.reissueMonth = reissueMonth;
                    dataInfo.Flag = 0;
                    // reissueId is the key here and in DecryptLists, and the update leaves it
                    // unchanged.
                    dataInfo.reissueSum = Encrypt(salary, dataInfo.reissueId.ToString());
                    dataInfo.Des = des;
                    bll.Update(dataInfo);
                }
                else
                {
                    dataInfo.reissueId = System.Guid.NewGuid();
                    dataInfo.EmployeeId = new Guid(empId);
                    dataInfo.year = year;
                    dataInfo.month = month;
                    dataInfo.reissueYear = reissueYear;
                    dataInfo.reissueMonth = reissueMonth;
                    dataInfo.Flag = 0;
                    dataInfo.reissueSum = Encrypt(salary, dataInfo.reissueId.ToString());
                    dataInfo.Des = des;
                    dataInfo.AddTime = DateTime.Now;
                    dataInfo.AddUser = new Guid(AddUser);
                    bll.Insert(dataInfo);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                // The caught exception is thrown again, so callers must handle exceptions from
                // this method; true is the only value it returns.
                throw ex;
            }
        }

        /// <summary>
        /// Upserts the overtime record of an employee for one year and month. year and month go
        /// through int.Parse before entering the condition, so non-numeric text throws and the
        /// method returns false. Each fee and a computed total are encrypted under the record's ID,
        /// while des is stored as given.
        /// </summary>
        public static bool SaveOvertimeFee(string EmployeeID, string workDayOvertimeFee, string weekDayOvertimeFee,
            string holidayOvertimeFee, string dutyFee, string meetingsOvertimeFee, string year, string month, string des, string AddUser)
        {
            try
            {
                BRARORIA.EHR.Library.salOvertimeFee overtimeFee = new salOvertimeFee();
                BaseBussnies bll = new BaseBussnies(overtimeFee);
                // A second call for the same employee, year and month finds the earlier record and
                // overwrites it instead of adding one.
                overtimeFee = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "' and year=" +
                    int.Parse(year) + " and month=" + int.Parse(month)) as BRARORIA.EHR.Library.salOvertimeFee;
                if (overtimeFee == null)
                {
                    overtimeFee = new salOvertimeFee();
                    overtimeFee.ID = System.Guid.NewGuid();
                    overtimeFee.EmployeeID = new Guid(EmployeeID);
                    // A blank fee string makes Encrypt return null for that field.
                    overtimeFee.workDayOvertimeFee = Encrypt(workDayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.weekDayOvertimeFee = Encrypt(weekDayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.holidayOvertimeFee = Encrypt(holidayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.dutyFee = Encrypt(dutyFee, overtimeFee.ID.ToString());
                    overtimeFee.meetingsOvertimeFee = Encrypt(meetingsOvertimeFee, overtimeFee.ID.ToString());
                    try
                    {
                        // The total is summed from the plain-text inputs before encryption, e.g.
                        // 100 + 50 + 0 + 20 + 30 gives 200. If any input is blank or not a number,
                        // decimal.Parse throws, the empty catch swallows it and no total is set on
                        // the new record.
                        decimal total = decimal.Parse(workDayOvertimeFee) + decimal.Parse(weekDayOvertimeFee) + decimal.Parse(holidayOvertimeFee) +
                            decimal.Parse(dutyFee) + decimal.Parse(meetingsOvertimeFee);
                        overtimeFee.overtimeFeeTotal = Encrypt(total.ToString(), overtimeFee.ID.ToString());
                    }
                    catch
                    { }
                    // These strings already parsed for the lookup, so parsing them again here
                    // cannot fail.
                    overtimeFee.year = int.Parse(year);
                    overtimeFee.month = int.Parse(month);
                    overtimeFee.des = des;
                    overtimeFee.AddTime = DateTime.Now;
                    overtimeFee.AddUser = new Guid(AddUser);
                    bll.Insert(overtimeFee);
                }
                else
                {
                    // On update year and month stay as they are, since they were part of the
                    // lookup, and AddTime and AddUser keep their insert values.
                    overtimeFee.workDayOvertimeFee = Encrypt(workDayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.weekDayOvertimeFee = Encrypt(weekDayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.holidayOvertimeFee = Encrypt(holidayOvertimeFee, overtimeFee.ID.ToString());
                    overtimeFee.dutyFee = Encrypt(dutyFee, overtimeFee.ID.ToString());
                    overtimeFee.meetingsOvertimeFee = Encrypt(meetingsOvertimeFee, overtimeFee.ID.ToString());
                    try
                    {
                        // A failed sum here clears overtimeFeeTotal to null, so a total from an
                        // earlier save does not remain next to the new fees.
                        decimal total = decimal.Parse(workDayOvertimeFee) + decimal.Parse(weekDayOvertimeFee) + decimal.Parse(holidayOvertimeFee) +
                            decimal.Parse(dutyFee) + decimal.Parse(meetingsOvertimeFee);
                        overtimeFee.overtimeFeeTotal = Encrypt(total.ToString(), overtimeFee.ID.ToString());
                    }
                    catch
                    { overtimeFee.overtimeFeeTotal = null; }
                    overtimeFee.des = des;
                    bll.Update(overtimeFee);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Upserts the subsidy record of an employee. The lookup uses EmployeeID alone, so new
        /// start and end dates overwrite the period of the record found instead of adding a row.
        /// startDate and endDate go through DateTime.Parse, so blank or invalid dates make the
        /// method log and return false.
        /// </summary>
        public static bool SaveBasicSubsidy(string EmployeeID, string houseSubsidy,
            string communicationSubsidy, string diningSubsidy,
            string travelSubsidy, string otherSubsidy,
            string fixedSubsidy, string startDate, string endDate, string basicSubsidy_des, string AddUser)
        {
            try
            {
                salBasicSubsidy basicSubsidy = new salBasicSubsidy();
                BaseBussnies bll = new BaseBussnies(basicSubsidy);

                basicSubsidy = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "'") as BRARORIA.EHR.Library.salBasicSubsidy;
                if (basicSubsidy == null)
                {
                    basicSubsidy = new salBasicSubsidy();
                    basicSubsidy.ID = System.Guid.NewGuid();
                    basicSubsidy.EmployeeID = new Guid(EmployeeID);
                    basicSubsidy.houseSubsidy = Encrypt(houseSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.communicationSubsidy = Encrypt(communicationSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.diningSubsidy = Encrypt(diningSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.travelSubsidy = Encrypt(travelSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.otherSubsidy = Encrypt(otherSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.fixedSubsidy = Encrypt(fixedSubsidy, basicSubsidy.ID.ToString());
                    try
                    {
                        // fixedSubsidy is encrypted but left out of the sum: house 1000 +
                        // communication 100 + dining 200 + travel 300 + other 0 gives 1600
                        // whatever fixedSubsidy is.
                        decimal total = decimal.Parse(houseSubsidy) + decimal.Parse(communicationSubsidy) + decimal.Parse(diningSubsidy) +
                            decimal.Parse(travelSubsidy) + decimal.Parse(otherSubsidy);
                        basicSubsidy.subsidyTotal = Encrypt(total.ToString(), basicSubsidy.ID.ToString());
                    }
                    catch { }
                    basicSubsidy.startDate = DateTime.Parse(startDate);
                    basicSubsidy.endDate = DateTime.Parse(endDate);
                    basicSubsidy.des = basicSubsidy_des;
                    basicSubsidy.AddTime = DateTime.Now;
                    basicSubsidy.AddUser = new Guid(AddUser);
                    bll.Insert(basicSubsidy);
                }
                else
                {
                    basicSubsidy.houseSubsidy = Encrypt(houseSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.communicationSubsidy = Encrypt(communicationSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.diningSubsidy = Encrypt(diningSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.travelSubsidy = Encrypt(travelSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.otherSubsidy = Encrypt(otherSubsidy, basicSubsidy.ID.ToString());
                    basicSubsidy.fixedSubsidy = Encrypt(fixedSubsidy, basicSubsidy.ID.ToString());
                    try
                    {
                        // As in SaveOvertimeFee, a failed sum clears subsidyTotal on update but
                        // only leaves it unset on insert.
                        decimal total = decimal.Parse(houseSubsidy) + decimal.Parse(communicationSubsidy) + decimal.Parse(diningSubsidy) +
                            decimal.Parse(travelSubsidy) + decimal.Parse(otherSubsidy);
                        basicSubsidy.subsidyTotal = Encrypt(total.ToString(), basicSubsidy.ID.ToString());
                    }
                    catch { basicSubsidy.subsidyTotal = null; }
                    basicSubsidy.startDate = DateTime.Parse(startDate);
                    basicSubsidy.endDate = DateTime.Parse(endDate);
                    basicSubsidy.des = basicSubsidy_des;
                    bll.Update(basicSubsidy);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Upserts a single encrypted large class bonus per employee, year and month, with the same
        /// int.Parse rule for year and month as SaveOvertimeFee and no total field.
        /// </summary>
        public static bool SaveLargeClassBonus(string EmployeeID, string largeClassBonus, string year, string month, string des, string AddUser)
        {
            try
            {
                BRARORIA.EHR.Library.salLargeClassBonus largeClassBonusClass = new salLargeClassBonus();
                BaseBussnies bll = new BaseBussnies(largeClassBonusClass);
                largeClassBonusClass = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "' and year=" +
                    int.Parse(year) + " and month=" + int.Parse(month)) as BRARORIA.EHR.Library.salLargeClassBonus;
                if (largeClassBonusClass == null)
                {
                    largeClassBonusClass = new salLargeClassBonus();
                    largeClassBonusClass.ID = System.Guid.NewGuid();
                    largeClassBonusClass.EmployeeID = new Guid(EmployeeID);
                    largeClassBonusClass.largeClassBonus = Encrypt(largeClassBonus, largeClassBonusClass.ID.ToString());
                    largeClassBonusClass.year = int.Parse(year);
                    largeClassBonusClass.month = int.Parse(month);
                    largeClassBonusClass.des = des;
                    largeClassBonusClass.AddTime = DateTime.Now;
                    largeClassBonusClass.AddUser = new Guid(AddUser);
                    bll.Insert(largeClassBonusClass);
                }
                else
                {
                    // Update replaces only the amount and the description.
                    largeClassBonusClass.largeClassBonus = Encrypt(largeClassBonus, largeClassBonusClass.ID.ToString());
                    largeClassBonusClass.des = des;
                    bll.Update(largeClassBonusClass);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Upserts the four bonus parts for an employee, year and month and stores their encrypted
        /// sum in bonusTotal, following the same lookup and total rules as SaveOvertimeFee.
        /// </summary>
        public static bool SavePerformanceBonus(string EmployeeID, string projectBonus,
            string quarterBonus, string yearendBonus, string otherBonus, string year, string month, string des, string AddUser)
        {
            try
            {
                BRARORIA.EHR.Library.salPerformanceBonus performanceBonusClass = new salPerformanceBonus();
                BaseBussnies bll = new BaseBussnies(performanceBonusClass);
                performanceBonusClass = bll.GetEntityByCondition("EmployeeID='" + SqlText(EmployeeID) + "' and year=" +
                    int.Parse(year) + " and month=" + int.Parse(month)) as BRARORIA.EHR.Library.salPerformanceBonus;
                if (performanceBonusClass == null)
                {
                    performanceBonusClass = new salPerformanceBonus();
                    performanceBonusClass.ID = System.Guid.NewGuid();
                    performanceBonusClass.EmployeeID = new Guid(EmployeeID);
                    performanceBonusClass.projectBonus = Encrypt(projectBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.quarterBonus = Encrypt(quarterBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.yearendBonus = Encrypt(yearendBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.otherBonus = Encrypt(otherBonus, performanceBonusClass.ID.ToString());
                    try
                    {
                        // Worked sum: project 3000 + quarter 1500 + yearend 0 + other 500 gives
                        // 5000; any blank part makes decimal.Parse throw and leaves bonusTotal
                        // unset on insert.
                        decimal total = decimal.Parse(projectBonus) + decimal.Parse(quarterBonus) + decimal.Parse(yearendBonus) +
                            decimal.Parse(otherBonus);
                        performanceBonusClass.bonusTotal = Encrypt(total.ToString(), performanceBonusClass.ID.ToString());
                    }
                    catch { }
                    performanceBonusClass.year = int.Parse(year);
                    performanceBonusClass.month = int.Parse(month);
                    performanceBonusClass.des = des;
                    performanceBonusClass.AddTime = DateTime.Now;
                    performanceBonusClass.AddUser = new Guid(AddUser);
                    bll.Insert(performanceBonusClass);
                }
                else
                {
                    performanceBonusClass.projectBonus = Encrypt(projectBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.quarterBonus = Encrypt(quarterBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.yearendBonus = Encrypt(yearendBonus, performanceBonusClass.ID.ToString());
                    performanceBonusClass.otherBonus = Encrypt(otherBonus, performanceBonusClass.ID.ToString());
                    try
                    {
                        decimal total = decimal.Parse(projectBonus) + decimal.Parse(quarterBonus) + decimal.Parse(yearendBonus) +
                            decimal.Parse(otherBonus);
                        // On update a failed sum sets bonusTotal to null.
                        performanceBonusClass.bonusTotal = Encrypt(total.ToString(), performanceBonusClass.ID.ToString());
                    }
                    catch { performanceBonusClass.bonusTotal = null; }
                    performanceBonusClass.des = des;
                    bll.Update(performanceBonusClass);
                }
                return true;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return false;
            }
        }

        /// <summary>
        /// Imports base salaries from an uploaded sheet and returns 2 when the file name is empty,
        /// 1 when the loop finished, and 0 when an exception stopped the import. Each usable row is
        /// matched to an employee by code and upserted by employee, start date and end date. Rows
        /// that fail a check are skipped without notice, so 1 does not mean every row was saved.
        /// </summary>
        public static int SaveUploadBaseData(string resFileName, Guid addUser)
        {
            try
            {
                // Only an empty file name returns 2; a null name is not equal to "" and goes on to
                // ReadEcxel.
                if (resFileName != "")
                {
                    // The columns below are read by their header text, and a missing header makes
                    // the indexer throw, which ends the import with 0.
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    // A sheet that comes back null or with no rows still returns 1, the same
                    // result as a completed import.
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new salBaseSalary();
                    var bll = new BaseBussnies(dataBase);
                    // Each row is saved by its own Insert or Update call as the loop runs, so rows
                    // handled before an exception stay written even though the method returns 0.
                    foreach (DataRow dr in dt.Rows)
                    {
                        // The headers read here name the employee code, the two base salary
                        // figures, and the start and end dates.
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        string newBaseSalary = dr["工资基数（前台）"].ToString().Trim();
                        if (newBaseSalary == "")
                            continue;
                        string newBaseSalaryHou = dr["工资基数（后台）"].ToString().Trim();
                        string startDate = dr["起始时间"].ToString().Trim();
                        if (startDate == "") continue;
                        string endDate = dr["终止时间"].ToString().Trim();
                        // A blank end date becomes the text 1900-01-01, which is used both in the
                        // lookup condition and, after parsing, as the stored ExpireDate.
                        if (endDate == "")
                            endDate = "1900-01-01";
                        // 1900-01-01 marks a date that could not be parsed, since a failed
                        // TryParse would otherwise leave DateTime.MinValue.
                        DateTime start = DateTime.Parse("1900-01-01");
                        DateTime end = DateTime.Parse("1900-01-01");
                        if (!DateTime.TryParse(startDate, out start)) start = DateTime.Parse("1900-01-01");
                        if (!DateTime.TryParse(endDate, out end)) end = DateTime.Parse("1900-01-01");
                        // A start date that is unparsable, or that really is 1900-01-01, skips the
                        // row.
                        if (start.ToString("yyyy-MM-dd") == "1900-01-01") continue;
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        // The employee is looked up per row with a fresh BaseBussnies, and an
                        // unknown code skips the row.
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        // The lookup uses the trimmed cell text for both dates (or 1900-01-01 for
                        // a blank end), while the saved values are the parsed DateTimes.
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "' and EffectDate='" +
                            SqlText(startDate) + "' and ExpireDate='" + SqlText(endDate) + "'") as salBaseSalary;
                        // -1 marks an unparsable amount because TryParse leaves 0 on failure; a
                        // cell that really holds -1 is skipped the same way.
                        decimal baseData = -1;
                        if (!decimal.TryParse(newBaseSalary, out baseData)) baseData = -1;
                        if (baseData == -1) continue;
                        decimal baseDataHou = -1;
                        if (!decimal.TryParse(newBaseSalaryHou, out baseDataHou)) baseDataHou = -1;
                        // BaseSalaryHou falls back to BaseSalary: 5000 with a blank or invalid
                        // second cell stores 5000 in both fields.
                        if (baseDataHou == -1)
                            baseDataHou = baseData;
                        if (dataBase == null)
                        {
                            dataBase = new salBaseSalary();
                            dataBase.ID = System.Guid.NewGuid();
                            dataBase.EmployeeID = new Guid(empId);
                            // Amounts are encrypted from the parsed decimal's ToString, not from
                            // the raw cell text.
                            dataBase.BaseSalary = Encrypt(baseData.ToString(), dataBase.ID.ToString());
                            dataBase.BaseSalaryHou = Encrypt(baseDataHou.ToString(), dataBase.ID.ToString());
                            dataBase.EffectDate = start;
                            // Unlike SaveBaseData, the upload always writes ExpireDate, storing
                            // 1900-01-01 for a missing end date, and never sets CommissionCoff.
                            dataBase.ExpireDate = end;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            dataBase.BaseSalary = Encrypt(baseData.ToString(), dataBase.ID.ToString());
                            dataBase.BaseSalaryHou = Encrypt(baseDataHou.ToString(), dataBase.ID.ToString());
                            dataBase.EffectDate = start;
                            dataBase.ExpireDate = end;
                            // The update also overwrites AddTime and AddUser with the importing
                            // user, which SaveBaseData does not do.
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        /// <summary>
        /// Imports overtime fees with the same 2, 1 and 0 results as SaveUploadBaseData, upserting
        /// one record per employee, year and month. A row needs an employee code, a numeric year
        /// and month, and a known employee. Fee cells that do not parse count as 0 rather than
        /// skipping the row.
        /// </summary>
        public static int SaveUploadOvertimeFeeData(string resFileName, Guid addUser)
        {
            try
            {
                if (resFileName != "")
                {
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new BRARORIA.EHR.Library.salOvertimeFee();
                    var bll = new BaseBussnies(dataBase);
                    foreach (DataRow dr in dt.Rows)
                    {
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        string workDayFee = dr["工作日加班费"].ToString().Trim();
                        string weekDayFee = dr["周末加班费"].ToString().Trim();
                        string holidayFee = dr["节假日加班费"].ToString().Trim();
                        string dutyFee = dr["值班费"].ToString().Trim();
                        string meetingFee = dr["会务加班费"].ToString().Trim();
                        // The total column is read but not used: its parsed value is overwritten
                        // by the sum below.
                        string totalFee = dr["加班费合计"].ToString().Trim();
                        string year = dr["年"].ToString().Trim();
                        string month = dr["月"].ToString().Trim();
                        int yearInt = -1;
                        int monthInt = -1;
                        if (!int.TryParse(year, out yearInt)) yearInt = -1;
                        if (!int.TryParse(month, out monthInt)) monthInt = -1;
                        // A year or month of -1 in the sheet is rejected along with unparsable
                        // ones, while other values, such as month 13, pass.
                        if (yearInt == -1 || monthInt == -1) continue;
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "' and year=" +
                            yearInt + " and month=" + monthInt) as salOvertimeFee;
                        // Fees start at 0, and decimal.TryParse also yields 0 on failure, so
                        // unparsable cells become 0.
                        decimal workDay = 0;
                        decimal weekDay = 0;
                        decimal holiday = 0;
                        decimal dutyfee = 0;
                        decimal meeting = 0;
                        decimal total = -1;
                        decimal.TryParse(workDayFee, out workDay);
                        decimal.TryParse(weekDayFee, out weekDay);
                        decimal.TryParse(holidayFee, out holiday);
                        decimal.TryParse(dutyFee, out dutyfee);
                        decimal.TryParse(meetingFee, out meeting);
                        decimal.TryParse(totalFee, out total);
                        // Worked example: workday 100, weekend blank, holiday 0, duty 50 and
                        // meeting 20 give a stored total of 170 whatever the total column says.
                        total = workDay + weekDay + holiday + dutyfee + meeting;
                        if (dataBase == null)
                        {
                            dataBase = new BRARORIA.EHR.Library.salOvertimeFee();
                            dataBase.ID = System.Guid.NewGuid();
                            dataBase.EmployeeID = new Guid(empId);
                            // Zero amounts are encrypted as the text "0" rather than stored as
                            // null, which differs from blank inputs in SaveOvertimeFee.
                            dataBase.workDayOvertimeFee = Encrypt(workDay.ToString(), dataBase.ID.ToString());
                            dataBase.weekDayOvertimeFee = Encrypt(weekDay.ToString(), dataBase.ID.ToString());
                            dataBase.holidayOvertimeFee = Encrypt(holiday.ToString(), dataBase.ID.ToString());
                            dataBase.dutyFee = Encrypt(dutyfee.ToString(), dataBase.ID.ToString());
                            dataBase.meetingsOvertimeFee = Encrypt(meeting.ToString(), dataBase.ID.ToString());
                            dataBase.overtimeFeeTotal = Encrypt(total.ToString(), dataBase.ID.ToString());
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            dataBase.workDayOvertimeFee = Encrypt(workDay.ToString(), dataBase.ID.ToString());
                            dataBase.weekDayOvertimeFee = Encrypt(weekDay.ToString(), dataBase.ID.ToString());
                            dataBase.holidayOvertimeFee = Encrypt(holiday.ToString(), dataBase.ID.ToString());
                            dataBase.dutyFee = Encrypt(dutyfee.ToString(), dataBase.ID.ToString());
                            dataBase.meetingsOvertimeFee = Encrypt(meeting.ToString(), dataBase.ID.ToString());
                            dataBase.overtimeFeeTotal = Encrypt(total.ToString(), dataBase.ID.ToString());
                            // On update year, month, AddTime and AddUser are all rewritten, and
                            // des is never set by the upload.
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        /// <summary>
        /// Imports large class bonuses with the same file, row and employee checks and return codes
        /// as SaveUploadOvertimeFeeData; an unparsable bonus is saved as 0.
        /// </summary>
        public static int SaveUpLoadLargeClassBonusData(string resFileName, Guid addUser)
        {
            try
            {
                if (resFileName != "")
                {
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new BRARORIA.EHR.Library.salLargeClassBonus();
                    var bll = new BaseBussnies(dataBase);
                    foreach (DataRow dr in dt.Rows)
                    {
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        string largeClassBonus = dr["大课奖金"].ToString().Trim();
                        string year = dr["年"].ToString().Trim();
                        string month = dr["月"].ToString().Trim();
                        int yearInt = -1;
                        int monthInt = -1;
                        if (!int.TryParse(year, out yearInt)) yearInt = -1;
                        if (!int.TryParse(month, out monthInt)) monthInt = -1;
                        if (yearInt == -1 || monthInt == -1) continue;
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "' and year=" +
                            yearInt + " and month=" + monthInt) as salLargeClassBonus;

                        decimal largeClassBonusValue = 0;
                        // On failure TryParse leaves largeClassBonusValue at 0, so the row is
                        // still saved with a zero amount.
                        decimal.TryParse(largeClassBonus, out largeClassBonusValue);
                        if (dataBase == null)
                        {
                            dataBase = new BRARORIA.EHR.Library.salLargeClassBonus();
                            dataBase.ID = System.Guid.NewGuid();
                            dataBase.EmployeeID = new Guid(empId);
                            dataBase.largeClassBonus = Encrypt(largeClassBonusValue.ToString(), dataBase.ID.ToString());
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            // Update keeps year, month and des, and replaces the amount, AddTime
                            // and AddUser.
                            dataBase.largeClassBonus = Encrypt(largeClassBonusValue.ToString(), dataBase.ID.ToString());
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        /// <summary>
        /// Imports subsidy rows with the 2, 1 and 0 return codes used by the other uploads. A row
        /// needs an employee code, a parsable start date other than 1900-01-01 and a known
        /// employee, and an unparsable end date is stored as 1900-01-01. Like SaveBasicSubsidy it
        /// finds the existing record by employee alone, so each row replaces that employee's
        /// amounts and period.
        /// </summary>
        public static int SaveUpLoadBasicSubsidyData(string resFileName, Guid addUser)
        {
            try
            {
                if (resFileName != "")
                {
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new BRARORIA.EHR.Library.salBasicSubsidy();
                    var bll = new BaseBussnies(dataBase);
                    foreach (DataRow dr in dt.Rows)
                    {
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        string houseSubsidy = dr["住房补助"].ToString().Trim();
                        string communicationSubsidy = dr["通讯补助"].ToString().Trim();
                        string diningSubsidy = dr["餐饮补助"].ToString().Trim();
                        string travelSubsidy = dr["差旅补助"].ToString().Trim();
                        string otherSubsidy = dr["其他补助"].ToString().Trim();
                        // The total cell is parsed but then replaced by the computed sum, and
                        // fixedSubsidy stays outside that sum.
                        string totalSubsidy = dr["补助合计"].ToString().Trim();
                        string fixedSubsidy = dr["定额补助"].ToString().Trim();
                        string startDate = dr["起始时间"].ToString().Trim();
                        string endDate = dr["终止时间"].ToString().Trim();
                        DateTime start = DateTime.Parse("1900-01-01");
                        DateTime end = DateTime.Parse("1900-01-01");
                        if (!DateTime.TryParse(startDate, out start)) start = DateTime.Parse("1900-01-01");
                        if (!DateTime.TryParse(endDate, out end)) end = DateTime.Parse("1900-01-01");

                        if (start.ToString("yyyy-MM-dd") == "1900-01-01")
                            continue;//起始日期无法转换
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        // The lookup ignores the dates, unlike SaveUploadBaseData, so importing a
                        // new period for an employee overwrites the stored one.
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "'") as salBasicSubsidy;

                        decimal houseValue = 0;
                        decimal communicationValue = 0;
                        decimal diningValue = 0;
                        decimal travelValue = 0;
                        decimal otherValue = 0;
                        decimal fixedValue = 0;
                        decimal totalValue = -1;
                        decimal.TryParse(houseSubsidy, out houseValue);
                        decimal.TryParse(communicationSubsidy, out communicationValue);
                        decimal.TryParse(diningSubsidy, out diningValue);
                        decimal.TryParse(travelSubsidy, out travelValue);
                        decimal.TryParse(otherSubsidy, out otherValue);
                        decimal.TryParse(fixedSubsidy, out fixedValue);
                        decimal.TryParse(totalSubsidy, out totalValue);
                        // Worked example: house 1000, communication 100, dining blank (0), travel
                        // 300, other 0 and fixed 500 give a subsidyTotal of 1400.
                        totalValue = houseValue + communicationValue + diningValue + travelValue + otherValue;
                        if (dataBase == null)
                        {
                            dataBase = new BRARORIA.EHR.Library.salBasicSubsidy();
                            dataBase.ID = System.Guid.NewGuid();
                            dataBase.EmployeeID = new Guid(empId);
                            dataBase.houseSubsidy = Encrypt(houseValue.ToString(), dataBase.ID.ToString());
                            dataBase.communicationSubsidy = Encrypt(communicationValue.ToString(), dataBase.ID.ToString());
                            dataBase.diningSubsidy = Encrypt(diningValue.ToString(), dataBase.ID.ToString());
                            dataBase.travelSubsidy = Encrypt(travelValue.ToString(), dataBase.ID.ToString());
                            dataBase.otherSubsidy = Encrypt(otherValue.ToString(), dataBase.ID.ToString());
                            dataBase.fixedSubsidy = Encrypt(fixedValue.ToString(), dataBase.ID.ToString());
                            dataBase.subsidyTotal = Encrypt(totalValue.ToString(), dataBase.ID.ToString());
                            dataBase.startDate = start;
                            dataBase.endDate = end;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            dataBase.houseSubsidy = Encrypt(houseValue.ToString(), dataBase.ID.ToString());
                            dataBase.communicationSubsidy = Encrypt(communicationValue.ToString(), dataBase.ID.ToString());
                            dataBase.diningSubsidy = Encrypt(diningValue.ToString(), dataBase.ID.ToString());
                            dataBase.travelSubsidy = Encrypt(travelValue.ToString(), dataBase.ID.ToString());
                            dataBase.otherSubsidy = Encrypt(otherValue.ToString(), dataBase.ID.ToString());
                            dataBase.fixedSubsidy = Encrypt(fixedValue.ToString(), dataBase.ID.ToString());
                            dataBase.subsidyTotal = Encrypt(totalValue.ToString(), dataBase.ID.ToString());
                            dataBase.startDate = start;
                            dataBase.endDate = end;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        /// <summary>
        /// Imports performance bonuses per employee, year and month with the same checks and return
        /// codes as the overtime upload; the four parts become 0 when unparsable and bonusTotal is
        /// recomputed from them.
        /// </summary>
        public static int SaveUpLoadPerformanceBonusData(string resFileName, Guid addUser)
        {
            try
            {
                if (resFileName != "")
                {
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new BRARORIA.EHR.Library.salPerformanceBonus();
                    var bll = new BaseBussnies(dataBase);
                    foreach (DataRow dr in dt.Rows)
                    {
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        string projectBonus = dr["项目奖金"].ToString().Trim();
                        string quarterBonus = dr["季度奖金"].ToString().Trim();
                        string yearendBonus = dr["年终奖金"].ToString().Trim();
                        string otherBonus = dr["其他奖金"].ToString().Trim();
                        string totalBonus = dr["绩效奖金合计"].ToString().Trim();
                        string year = dr["年"].ToString().Trim();
                        string month = dr["月"].ToString().Trim();
                        int yearInt = -1;
                        int monthInt = -1;
                        if (!int.TryParse(year, out yearInt)) yearInt = -1;
                        if (!int.TryParse(month, out monthInt)) monthInt = -1;
                        if (yearInt == -1 || monthInt == -1) continue;
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "' and year=" +
                            yearInt + " and month=" + monthInt) as salPerformanceBonus;

                        decimal projectValue = 0;
                        decimal quarterValue = 0;
                        decimal yearendValue = 0;
                        decimal otherValue = 0;
                        decimal totalValue = -1;
                        decimal.TryParse(projectBonus, out projectValue);
                        decimal.TryParse(quarterBonus, out quarterValue);
                        decimal.TryParse(yearendBonus, out yearendValue);
                        decimal.TryParse(otherBonus, out otherValue);
                        decimal.TryParse(totalBonus, out totalValue);
                        // Example: project 2000, quarter blank, yearend 8000 and other 0 give
                        // 10000, whatever the total cell holds.
                        totalValue = projectValue + quarterValue + yearendValue + otherValue;
                        if (dataBase == null)
                        {
                            dataBase = new BRARORIA.EHR.Library.salPerformanceBonus();
                            dataBase.ID = System.Guid.NewGuid();
                            dataBase.EmployeeID = new Guid(empId);
                            dataBase.projectBonus = Encrypt(projectValue.ToString(), dataBase.ID.ToString());
                            dataBase.quarterBonus = Encrypt(quarterValue.ToString(), dataBase.ID.ToString());
                            dataBase.yearendBonus = Encrypt(yearendValue.ToString(), dataBase.ID.ToString());
                            dataBase.otherBonus = Encrypt(otherValue.ToString(), dataBase.ID.ToString());
                            dataBase.bonusTotal = Encrypt(totalValue.ToString(), dataBase.ID.ToString());
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            dataBase.projectBonus = Encrypt(projectValue.ToString(), dataBase.ID.ToString());
                            dataBase.quarterBonus = Encrypt(quarterValue.ToString(), dataBase.ID.ToString());
                            dataBase.yearendBonus = Encrypt(yearendValue.ToString(), dataBase.ID.ToString());
                            dataBase.otherBonus = Encrypt(otherValue.ToString(), dataBase.ID.ToString());
                            dataBase.bonusTotal = Encrypt(totalValue.ToString(), dataBase.ID.ToString());
                            // Update replaces the amounts, AddTime and AddUser but leaves year,
                            // month and des alone.
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        /// <summary>
        /// Imports salary reissues and returns 2, 1 or 0 like the other uploads. A row needs an
        /// employee code, four integer cells and a known employee. Records are matched by employee
        /// and by the reissue year and month, not the payout year and month. A second row for the
        /// same reissue month therefore replaces the first, even if its payout month differs.
        /// </summary>
        public static int SaveUpLoadSalaryReissueData(string resFileName, Guid addUser)
        {
            try
            {
                if (resFileName != "")
                {
                    DataTable dt = DbSql.ReadEcxel(resFileName, 1);
                    if (dt == null || dt.Rows.Count == 0)
                        return 1;
                    var dataBase = new BRARORIA.EHR.Library.salSalaryReissue();
                    var bll = new BaseBussnies(dataBase);
                    foreach (DataRow dr in dt.Rows)
                    {
                        string empCode = dr["员工编号"].ToString().Trim();
                        if (empCode == "") continue;
                        // The reissue year and month come from their own columns, separate from
                        // the payout year and month read just after.
                        string reissueYear = dr["补发年份"].ToString().Trim();
                        string reissueMonth = dr["补发月份"].ToString().Trim();
                        string salary = dr["补发金额"].ToString().Trim();
                        string year = dr["发放年份"].ToString().Trim();
                        string month = dr["发放月份"].ToString().Trim();
                        int yearInt = -1;
                        int monthInt = -1;
                        int reissueYearInt = -1;
                        int reissueMonthInt = -1;
                        if (!int.TryParse(year, out yearInt)) yearInt = -1;
                        if (!int.TryParse(month, out monthInt)) monthInt = -1;
                        if (!int.TryParse(reissueYear, out reissueYearInt)) reissueYearInt = -1;
                        if (!int.TryParse(reissueMonth, out reissueMonthInt)) reissueMonthInt = -1;
                        if (yearInt == -1 || monthInt == -1 || reissueYearInt == -1 || reissueMonthInt == -1) continue;
                        var emp = new BRARORIA.EHR.Library.hrEmployee();
                        var bll2 = new BaseBussnies(emp);
                        emp = bll2.GetEntityByCondition("EmployeeCode='" + SqlText(empCode) + "'") as hrEmployee;
                        if (emp == null) continue;
                        string empId = emp.ID.ToString();
                        dataBase = bll.GetEntityByCondition("EmployeeID='" + empId + "' and reissueYear=" +
                            reissueYearInt + " and reissueMonth=" + reissueMonthInt) as salSalaryReissue;

                        decimal salaryValue = 0;
                        // An unparsable amount becomes 0 and is still saved, encrypted as "0".
                        decimal.TryParse(salary, out salaryValue);
                        if (dataBase == null)
                        {
                            dataBase = new BRARORIA.EHR.Library.salSalaryReissue();
                            dataBase.reissueId = System.Guid.NewGuid();
                            dataBase.EmployeeId = new Guid(empId);
                            // reissueId is the key, matching what DecryptLists reads for
                            // salSalaryReissue rows.
                            dataBase.reissueSum = Encrypt(salaryValue.ToString(), dataBase.reissueId.ToString());
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.reissueYear = reissueYearInt;
                            dataBase.reissueMonth = reissueMonthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Insert(dataBase);
                        }
                        else
                        {
                            dataBase.reissueSum = Encrypt(salaryValue.ToString(), dataBase.reissueId.ToString());
                            // On update the payout year and month take the sheet's values while
                            // reissueYear and reissueMonth stay as matched; the upload never sets
                            // Flag or Des.
                            dataBase.year = yearInt;
                            dataBase.month = monthInt;
                            dataBase.AddTime = DateTime.Now;
                            dataBase.AddUser = addUser;
                            bll.Update(dataBase);
                        }
                    }

                    return 1;
                }
                else//文件上传出现问题
                    return 2;
            }
            catch (Exception ex)
            {
                try
                {
                    salSalarylErrorLog newsalarylog = new salSalarylErrorLog();
                    var bll = new BaseBussnies(newsalarylog);
                    newsalarylog.moduleName = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.Namespace;
                    newsalarylog.className = System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName;
                    newsalarylog.methodName = System.Reflection.MethodBase.GetCurrentMethod().Name;
                    newsalarylog.errMsg = ex.Message;
                    newsalarylog.errDate = DateTime.Now;
                    bll.Insert();
                }
                catch 
                { }
                return 0;
            }
        }

        //验证用户密码
        public static bool CheckUserPwd(string userId, string userPwd)
        {
            // Reads the stored password for the user ID; the ID is passed through SqlText before
            // being placed in the query text.
            string sqlCmd = "select UserPwd from salSalaryUserJoin where UserID='" + SqlText(userId) + "'";
            DbSql dbSql = new DbSql();
            object data = dbSql.GetSingle(sqlCmd);
            // No row, a null value or an empty string all count as a failed check; a DBNull value
            // prints as empty and ends here too.
            if (data == null || data.ToString() == string.Empty)
                return false;
            // The user ID itself is the key, with hyphens stripped by Decrypt, the same key
            // SaveUserPwd encrypts with.
            string dePwd = Decrypt(data.ToString(), userId);
            // The comparison is an exact, case-sensitive string match.
            if (dePwd == userPwd)
                return true;
            return false;
        }

        //获取用户密码
        public static string GetUserPwd(string userId)
        {
            // Uses the same query and key as CheckUserPwd, returning the decrypted password or
            // null when none is stored.
            string sqlCmd = "select UserPwd from salSalaryUserJoin where UserID='" + SqlText(userId) + "'";
            DbSql dbSql = new DbSql();
            object data = dbSql.GetSingle(sqlCmd);
            if (data == null || data.ToString() == string.Empty)
                return null;
            return Decrypt(data.ToString(), userId);
        }

        //保存用户密码
        public static bool SaveUserPwd(string userId, string userPwd)
        {
            // Only the existence of a row is checked, by selecting its ID, to choose between
            // insert and update.
            string sqlCmd = "select ID from salSalaryUserJoin where UserID='" + SqlText(userId) + "'";
            DbSql dbSql = new DbSql();
            object data = dbSql.GetSingle(sqlCmd);
            // A blank password makes Encrypt return null. SqlText passes the null through, and
            // string concatenation turns it into nothing, so '' is written and a later
            // CheckUserPwd returns false for that user.
            string encode = Encrypt(userPwd, userId);
            // The insert lists no column names, so it depends on the table's columns being, in
            // order, the row ID, the user ID and the password.
            if (data == null)
                sqlCmd = "insert into salSalaryUserJoin values(newid(),'" + SqlText(userId) + "','" + SqlText(encode) + "')";
            else
                sqlCmd = "update salSalaryUserJoin set UserPwd='" + SqlText(encode) + "' where UserID='" + SqlText(userId) + "'";
            // The ExecuteSql result is treated as an affected-row count, and any count above zero
            // reports success.
            int affectRows = dbSql.ExecuteSql(sqlCmd);
            return affectRows > 0;
        }

        //SQL字符串转义
        private static string SqlText(string value)
        {
            // Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. a'b
            // becomes a''b; null is returned unchanged.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
