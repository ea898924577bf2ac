/*
 * The two ad kinds; NonSkippable is the default type in AdCommercial's calls.
 */
namespace SylaVio
{
    public enum AdCommercialType
    {
        NonSkippable,
        Skippable,
    }
}
