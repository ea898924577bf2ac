/*
 * One access point for the scene manager, ads and analytics, plus ad listener registration.
 */
namespace SylaVio
{
    public interface ICommon
    {
        FRSceneManager GetSceneManager();
        AdCommercial GetAdCommercial();
        GameAnalytics GetGameAnalytics();

		void SetCommercialListener(AdCommercialListener listener);
	}
}
