/*
 * Generic factory contract in which Build returns a T.
 */
namespace SylaVio
{
    public interface Builder<T>
    {
        T Build();
    }
}
