/*
 * Four directions, plus the values undefined and none.
 */
namespace SylaVio.CameTheBox
{
    public enum CBDirection
    {
        top,
        bottom,
        left,
        right,
        undefined,
        none
    }
}
