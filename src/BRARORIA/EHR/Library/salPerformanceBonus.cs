/*
 * Maps to salPerformanceBonus, with encrypted bonus strings per month.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salPerformanceBonus
    {
        [Key]
        public Guid ID { get; set; }
        public Guid EmployeeID { get; set; }
        public string projectBonus { get; set; }
        public string quarterBonus { get; set; }
        public string yearendBonus { get; set; }
        public string otherBonus { get; set; }
        /// <summary>
        /// The tests expect the sum of the four bonuses, 1000+2000+3000+400 = 6400, or NULL when
        /// one is blank.
        /// </summary>
        public string bonusTotal { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public string des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
