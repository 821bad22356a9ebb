/*
 * Maps to salSalaryInterception. Unlike most salary rows, its key is InterceptionId and its
 * employee column is EmployeeId, and queries on this table must use these names.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salSalaryInterception
    {
        [Key]
        public Guid InterceptionId { get; set; }
        public Guid EmployeeId { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public int Flag { get; set; }
        public string InterceptionSum { get; set; }
        public string Des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
