/*
 * Maps to hrEmployee; ID is the [Key] that BaseDal lookups and updates use.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace BRARORIA.EHR.Library
{
    public class hrEmployee
    {
        [Key]
        public Guid ID { get; set; }
        public string EmployeeCode { get; set; }
    }
}
