/*
 * A state built on IBaseState typed with StateBeginExitEventArgs.
 */
namespace SylaVio
{
    public interface IState : IBaseState<StateBeginExitEventArgs>
    {
    }
}
