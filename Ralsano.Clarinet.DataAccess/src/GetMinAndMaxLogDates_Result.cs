/*
 * Holds an earliest and a latest log date, each nullable so either may be absent.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class GetMinAndMaxLogDates_Result
    {
        public Nullable<System.DateTime> MinDate { get; set; }
        public Nullable<System.DateTime> MaxDate { get; set; }
    }
}
