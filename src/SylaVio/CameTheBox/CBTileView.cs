/*
 * Base tile view that places its object on the map by tile index; subclasses extend SetTile and
 * Init.
 */
using System.Collections.Generic;
using UnityEngine;

namespace SylaVio.CameTheBox
{
    public class CBTileView : CBBaseView
    {
        protected CBTile tile;
        Dictionary<string, Transform> mapObjects;

        public virtual void SetTile(CBTile tile)
        {
            this.tile = tile;
        }

        public override void Init()
        {
            float index = tile.GetIndex();
            float posX = index * CBConstants.mapOffsetX;
            float posY = index * CBConstants.mapOffsetY;
            
            // Index k yields (k*mapOffsetX, k*mapOffsetY, k), so index 2 also gets z of 2.
            Vector3 position = new Vector3(posX, posY, index);
            transform.position = position;
        }
    }
}
