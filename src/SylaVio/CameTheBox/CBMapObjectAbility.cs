/*
 * Marks a map object as either Static or Dynamic.
 */
namespace SylaVio.CameTheBox
{
    public enum CBMapObjectAbility
    {
        Static,
        Dynamic
    }
}
