/*
 * Told when spawned, receiving a SpawnerDelegate that despawns objects by name.
 */
namespace SylaVio
{
    public interface Spawnable
    {
        void OnSpawn(SpawnerDelegate delegator);
    }
}
