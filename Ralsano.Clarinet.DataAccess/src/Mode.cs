/*
 * Three modes with implicit values 0 to 2, so inserting a member shifts later values.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum Mode
    {
        Type8500,

        Ascii,

        Type9500,
    }
}
