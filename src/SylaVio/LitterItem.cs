/*
 * An item that can be damaged once: Damage plays the "Out" animation and blocks further damage
 * until the object is enabled again.
 */
using UnityEngine;

namespace SylaVio
{
    public class LitterItem : BaseItem
    {
        private bool damaged = false;

        private void OnEnable()
        {
            // Re-enabling, as when a pooled object is reused, clears the pending trigger and the
            // damaged flag.
            if (_animator != null)
            {
                _animator.ResetTrigger("Out");
            }

            damaged = false;
        }

        #region implemented abstract members of BaseItem

        public override bool CanDamage()
        {
            return !damaged;
        }

        public override void Damage()
        {
            if (_animator != null)
            {
                _animator.SetTrigger("Out");
            }

            this.damaged = true;
        }

        #endregion
    }
}
