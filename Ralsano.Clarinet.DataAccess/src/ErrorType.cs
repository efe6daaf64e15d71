/*
 * Two severity levels with implicit values: Fault is 0 and Warning is 1.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum ErrorType
    {
        Fault,
        Warning,
    }
}
