/*
 * A map object that tracks a facing direction and reports direction and position changes to a
 * MovableListener, such as a view. Each move sets the direction from the step taken, so the
 * listener hears the new facing before the new position.
 */
namespace SylaVio.CameTheBox
{
    public class CBMovableMapObject : CBMapObject
    {

        protected float duration;
        protected CBDirection direction;
        protected MovableListener movableListener;

        /// <summary>
        /// The listener is cast with 'as'; a listener without MovableListener leaves movableListener
        /// null, and the first direction or position change then throws.
        /// </summary>
        public CBMovableMapObject(MapPosition position, float duration,object listener) :base(position)
        {
            // Marks the object dynamic, which changes its pool-name prefix from the Static set by
            // the base constructor.
            this.ability = CBMapObjectAbility.Dynamic;
            this.duration = duration;
            this.direction = CBDirection.top;
            this.movableListener = listener as MovableListener;
        }

        public float GetDuration () {
            return duration;
        }

        public void SetDirection(CBDirection direction)
        {
            // Setting the current direction again sends no notification.
            if (this.direction == direction)
            {
                return;
            }
            this.direction = direction;
            movableListener.OnDirectionChanged(this.direction);
        }

        public CBDirection GetDirection()
        {
            return direction;
        }

        public override void SetPosition(MapPosition position)
        {
            int diffx = position.x - this.position.x;
            int diffy = position.y - this.position.y;
            CBDirection newDirection = this.direction;
            if (diffx != 0)
            {
                newDirection = diffx > 0 ? CBDirection.right : CBDirection.left;
            }

            // Vertical movement wins when both coordinates change: moving from (4,2) to (5,3)
            // first picks right, then top.
            if (diffy != 0)
            {
                newDirection = diffy > 0 ? CBDirection.top : CBDirection.bottom;
            }

            if (newDirection != direction)
            {
                direction = newDirection;
                movableListener.OnDirectionChanged(direction);
            }

            // The stored position is updated before OnPositionChanged, so the listener reads the
            // new value from this object.
            base.SetPosition(position);
            movableListener.OnPositionChanged(position);
        }

        public int GetIndex()
        {
            return position.y;
        }
    }
}
