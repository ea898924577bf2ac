/*
 * Exit and Enter steps, each returned as an enumerable sequence.
 */
using System.Collections;

namespace SylaVio
{
    public interface IStateTransition
    {
        IEnumerable Exit();
        IEnumerable Enter();
    }
}
