/*
 * Reports whether it can be damaged, and takes damage when asked.
 */
namespace SylaVio
{
    public interface Damageable
    {
        bool CanDamage();
        void Damage();
    }
}
