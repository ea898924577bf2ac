/*
 * Base for anything placed on a map cell: a position plus a type and an ability, which together
 * form the pool name used to recycle instances.
 */
namespace SylaVio.CameTheBox
{
    public class CBMapObject : Placeble, PoolItem
    {
        protected CBMapObjectType objectType;
        protected CBMapObjectAbility ability;
        protected MapPosition position;

        public CBMapObject(MapPosition position)
        {
            this.position = position;
            // The position-only constructor makes a static grass entity.
            this.objectType = CBMapObjectType.GrassEntity;
            this.ability = CBMapObjectAbility.Static;
        }

        public CBMapObject(MapPosition position, CBMapObjectType objectType, CBMapObjectAbility ability)
        {
            this.position = position;
            this.objectType = objectType;
            this.ability = ability;
        }

        public void SetObjectType(CBMapObjectType objectType)
        {
            this.objectType = objectType;
        }

        public virtual MapPosition GetPosition () {
            return position;
        }

        public virtual void SetPosition(MapPosition position)
        {
            this.position = position;
        }


        public string GetPoolName()
        {
            // The enum names are joined, so a static grass entity gives StaticGrassEntity, and
            // each ability and type pair has its own pool.
            return ability.ToString() + objectType.ToString();
        }
    }
}
