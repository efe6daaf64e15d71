/*
 * Print quantity choices, where Unlimited is -1, Prompt is 0 and Fixed is 1.
 */
namespace Ralsano.Clarinet.DataAccess
{
    public enum PrintQuantity
    {
        Unlimited = -1,
        Prompt = 0,
        Fixed = 1
    }
}
