/*
 * Base for scene objects that keep a pause flag, set and cleared through the Pausable calls.
 */
using UnityEngine;

namespace SylaVio
{
    public abstract class GameEntity : MonoBehaviour, Pausable
    {

        protected bool pause;

        public virtual void SetPause()
        {
            this.pause = true;
        }

        public virtual void SetUnpause()
        {
            this.pause = false;
        }
    }

}
