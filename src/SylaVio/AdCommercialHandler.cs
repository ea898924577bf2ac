/*
 * Contract with setup, readiness and show calls that take no ad type.
 */
namespace SylaVio
{
    public interface AdCommercialHandler
    {
        void Init();
        bool isLoaded();
        void Show();

    }
}
