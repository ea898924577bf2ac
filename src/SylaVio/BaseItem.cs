/*
 * Damageable entity that caches its Animator in Awake. By default it always accepts damage, and
 * Damage does nothing.
 */
using UnityEngine;

namespace SylaVio
{
    public abstract class BaseItem : GameEntity, Damageable
    {
        protected Animator _animator;

        void Awake()
        {
            _animator = GetComponent<Animator>();
        }

        public virtual bool CanDamage()
        {
            return true;
        }

        public virtual void Damage()
        {
        }
    }
}
