/*
 * Contract for showing an ad and checking readiness; both calls default to NonSkippable.
 */
namespace SylaVio
{
    public interface AdCommercial
    {
        void Show(AdCommercialType cType = AdCommercialType.NonSkippable);
        bool isLoaded(AdCommercialType cType = AdCommercialType.NonSkippable);

    }
}
