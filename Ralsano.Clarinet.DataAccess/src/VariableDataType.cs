/*
 * Variable data levels with implicit values, where None is the default zero.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum VariableDataType
    {
        None,
        Basic,
        Advanced
    }
}
