/*
 * Maps to salBasicSubsidy; each amount is a string column so that it can hold encrypted text.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salBasicSubsidy
    {
        [Key]
        public Guid ID { get; set; }
        public Guid EmployeeID { get; set; }
        public string houseSubsidy { get; set; }
        public string communicationSubsidy { get; set; }
        public string diningSubsidy { get; set; }
        public string travelSubsidy { get; set; }
        public string otherSubsidy { get; set; }
        public string fixedSubsidy { get; set; }
        /// <summary>
        /// The tests expect this to sum the other five subsidies but not fixedSubsidy:
        /// 1000+200+300+400+60 = 1960.
        /// </summary>
        public string subsidyTotal { get; set; }
        public DateTime startDate { get; set; }
        public DateTime endDate { get; set; }
        public string des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
