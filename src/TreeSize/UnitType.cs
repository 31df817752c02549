/*
 * Units numbered Byte 0 through Peta 5, followed by Mixed and None.
 */
namespace Cysaren.TreeSize
{
    public enum UnitType
    {
        Byte = 0,
        Kilo = 1,
        Mega = 2,
        Giga = 3,
        Tera = 4,
        Peta = 5,
        Mixed = 6,
        None = 7
    }
}
