/*
 * Four corner poses: top or bottom, right or left.
 */
namespace SylaVio
{
    public enum PlayerPose
    {
        TopRight,
        TopLeft,
        BottomRight,
        BottomLeft
    }
}
