/*
 * Job selection choices with implicit values, where None is the default zero.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum JobSelectType
    {
        None,
        UniqueJob,
        PrimaryProduct
    };
}
