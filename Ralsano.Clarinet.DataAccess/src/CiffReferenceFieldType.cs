/*
 * Two reference field kinds numbered from one, so default zero matches no member.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum CiffReferenceFieldType
    {
        CiffReference = 1,
        AuxCiffReference = 2
    }
}
