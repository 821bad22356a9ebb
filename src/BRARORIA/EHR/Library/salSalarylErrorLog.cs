/*
 * Maps to salSalarylErrorLog. It has no [Key], so BaseDal can insert it but cannot fetch it by id
 * or update it.
 */
using System;

namespace BRARORIA.EHR.Library
{
    public class salSalarylErrorLog
    {
        public string moduleName { get; set; }
        public string className { get; set; }
        public string methodName { get; set; }
        public string errMsg { get; set; }
        public DateTime errDate { get; set; }
    }
}
