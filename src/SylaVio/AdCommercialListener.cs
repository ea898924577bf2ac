/*
 * Callbacks for an ad being loaded, failing to load, shown, closed and finished.
 */
namespace SylaVio
{
    public interface AdCommercialListener
    {
        void OnAdCommercialLoaded();
        void OnAdCommercialFailedToLoad();
        void OnAdCommercialShown();
        void OnAdCommercialClosed();
        void OnAdCommercialFinished();
    }
}
