/*
 * Holds one diagnostic log entry: time, level, message, source, exception text and thread, all
 * kept as stored text.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class USP_GetDiagnosticList_Result
    {
        public int Id { get; set; }
        public System.DateTime DateTime { get; set; }
        public string Level { get; set; }
        public string Message { get; set; }
        public string Source { get; set; }
        public string Exception { get; set; }
        public string Thread { get; set; }
    }
}
