/*
 * Five day, month and year orderings for dates, with implicit values 0 to 4.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum ScanPointDateFormat
    {
        yymmdd,
        ddmmyy,
        mmddyy,
        ddmmyyyy,
        yyyymmdd
    };
}
