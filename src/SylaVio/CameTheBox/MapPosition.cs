/*
 * An integer x, y map cell, held as a value type.
 */
namespace SylaVio.CameTheBox
{
    public struct MapPosition
    {
        public int x;
        public int y;

        public MapPosition(int x, int y)
        {
            this.x = x;
            this.y = y;
        }
    }
}
