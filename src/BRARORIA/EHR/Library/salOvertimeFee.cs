/*
 * Maps to salOvertimeFee, with the amounts held as encrypted strings.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salOvertimeFee
    {
        [Key]
        public Guid ID { get; set; }
        public Guid EmployeeID { get; set; }
        public string workDayOvertimeFee { get; set; }
        public string weekDayOvertimeFee { get; set; }
        public string holidayOvertimeFee { get; set; }
        public string dutyFee { get; set; }
        public string meetingsOvertimeFee { get; set; }
        /// <summary>
        /// The tests expect the sum of the five fees, 100+200+300+50+25.5 = 675.5, and NULL when
        /// any fee is not a number.
        /// </summary>
        public string overtimeFeeTotal { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public string des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
