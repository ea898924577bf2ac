/*
 * Told when a vehicle view reaches the end of its movement.
 */
namespace SylaVio.CameTheBox
{
    public interface VehicleListener
    {
        void OnMovableEnd(CBVehicleView view);
    }
}
