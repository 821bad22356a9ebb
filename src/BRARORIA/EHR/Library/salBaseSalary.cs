/*
 * Maps to salBaseSalary through BaseDal. The amounts are strings because, as the tests show, they
 * hold encrypted text rather than numbers.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salBaseSalary
    {
        [Key]
        public Guid ID { get; set; }
        public Guid EmployeeID { get; set; }
        public string BaseSalary { get; set; }
        public string BaseSalaryHou { get; set; }
        public string PositiveBaseSalary { get; set; }
        public DateTime EffectDate { get; set; }
        /// <summary>
        /// Nullable, so an unreadable expire date can be stored as NULL.
        /// </summary>
        public DateTime? ExpireDate { get; set; }
        public decimal CommissionCoff { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
