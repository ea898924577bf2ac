/*
 * Kinds of map object: a grass entity or a near-road entity.
 */
namespace SylaVio.CameTheBox
{
    public enum CBMapObjectType
    {
        GrassEntity,
        NearRoadEntity
    }
}
