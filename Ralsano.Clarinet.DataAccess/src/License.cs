/*
 * Entity for one license row: a coder text plus an optional demo flag, days left and coder count.
 */
using System;

namespace Ralsano.Clarinet.DataAccess
{
    public class License
    {
        public int Id { get; set; }
        public string Coder { get; set; }
        public Nullable<bool> Demo { get; set; }
        public Nullable<int> DaysLeft { get; set; }
        public Nullable<int> Coders { get; set; }
    }
}
