/*
 * A BaseItem that keeps every default and adds nothing.
 */
namespace SylaVio
{
    public class BirdItem : BaseItem
    {
    }
}
