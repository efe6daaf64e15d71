/*
 * Chooses which CIFF reference field applies. Zero means none is specified.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum CiffRefenceField
    {
        NotSpecified = 0,
        Ciff = 1,
        Aux = 2,
        Extra1 = 3,
        Extra2 = 4,
        Extra3 = 5
    };
}
