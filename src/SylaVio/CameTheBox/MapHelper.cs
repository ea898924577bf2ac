/*
 * Converts a map cell to a world position, slanting both axes by the row and using the row as
 * depth.
 */
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class MapHelper
    {
        public static Vector3 ToWorldPosition(MapPosition mapPosition){

            Vector3 position = Vector3.zero;
            // Column 4, the center column, on row 0 maps to (0, 0, 0); column 5 on row 1 gives x =
            // 3.379 and y = 1.45.
            position.x = 2.4f * (mapPosition.x - CBConstants.halfFieldWidth) + mapPosition.y * CBConstants.mapOffsetX;
            position.y = -0.47f * (mapPosition.x - CBConstants.halfFieldWidth) + mapPosition.y * CBConstants.mapOffsetY;
            position.z = mapPosition.y;

            return position;
        }
    }
}
