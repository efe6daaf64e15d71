/*
 * Names the sources a case code can come from. Members have implicit values 0 to 2.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum CaseCodeType
    {
        Database,
        EAN128,
        CiffTemplate,
    }
}
