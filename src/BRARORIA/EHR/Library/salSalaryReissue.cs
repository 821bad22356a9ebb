/*
 * Maps to salSalaryReissue, keyed by reissueId with an EmployeeId column. It carries two periods,
 * year/month and reissueYear/reissueMonth, which the tests show are set separately.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salSalaryReissue
    {
        [Key]
        public Guid reissueId { get; set; }
        public Guid EmployeeId { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public int reissueYear { get; set; }
        public int reissueMonth { get; set; }
        public int Flag { get; set; }
        public string reissueSum { get; set; }
        public string Des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
