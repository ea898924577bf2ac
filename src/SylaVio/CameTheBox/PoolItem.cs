/*
 * Marker interface with no members.
 */
namespace SylaVio.CameTheBox
{
    public interface PoolItem
    {
    }
}
