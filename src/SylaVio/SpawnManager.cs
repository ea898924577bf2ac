/*
 * Interface with no members.
 */
namespace SylaVio
{
    public interface SpawnManager
    {
    }
}
