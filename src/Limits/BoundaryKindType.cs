/*
 * Three boundary kinds stored as a ushort; None is zero.
 */
namespace Zenlelio.WELVIREL.PiWeb.Metrology.Limits
{
    public enum BoundaryKindType : ushort
    {
        None = 0,
        LimitValue = 1,
        NaturalLimit = 2,
    }
}
