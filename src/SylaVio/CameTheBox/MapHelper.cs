using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class MapHelper
    {
        /// <summary>
        /// Columns are centered on the middle column and skewed for each row; z equals the row,
        /// which sets depth order. For example, x=4, y=1 gives (0.979, 1.92, 1).
        /// </summary>
        public static Vector3 ToWorldPosition(MapPosition mapPosition){

            Vector3 Position = Vector3.zero;
            Position.x = 2.4f * (mapPosition.x - CBConstants.halfFieldWidth) + mapPosition.y * CBConstants.mapOffsetX;
            Position.y = -0.47f * (mapPosition.x - CBConstants.halfFieldWidth) + mapPosition.y * CBConstants.mapOffsetY;
            Position.z = mapPosition.y;

            return Position;
        }
    }
}
