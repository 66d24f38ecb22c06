/*
 * Declares an empty Program class with no members in this namespace.
 */
namespace UnitInLastPlace
{
    class Program
    {
    }
}
