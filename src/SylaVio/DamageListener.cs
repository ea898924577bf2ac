/*
 * Told which GameObject took damage.
 */
using UnityEngine;

namespace SylaVio
{
    public interface DamageListener
    {
        void OnDamage(GameObject gameObject);
    }
}
