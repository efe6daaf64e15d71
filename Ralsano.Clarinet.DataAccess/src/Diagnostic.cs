/*
 * Diagnostic is one stored log entry, holding its time, level, message, source, exception text and
 * thread.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class Diagnostic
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
