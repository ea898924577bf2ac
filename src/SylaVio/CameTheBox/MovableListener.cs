/*
 * Told when a movable object changes direction or map position.
 */
namespace SylaVio.CameTheBox
{
    public interface MovableListener
    {
        void OnDirectionChanged(CBDirection direction);
        void OnPositionChanged(MapPosition position);
    }
}
