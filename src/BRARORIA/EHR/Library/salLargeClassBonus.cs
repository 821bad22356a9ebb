/*
 * Maps to salLargeClassBonus, one encrypted bonus per employee, year and month; the tests expect a
 * second save for the same month to overwrite it.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class salLargeClassBonus
    {
        [Key]
        public Guid ID { get; set; }
        public Guid EmployeeID { get; set; }
        public string largeClassBonus { get; set; }
        public int year { get; set; }
        public int month { get; set; }
        public string des { get; set; }
        public DateTime AddTime { get; set; }
        public Guid AddUser { get; set; }
    }
}
