/*
 * A named spawner with spawn frequencies and an enabled flag.
 */
using System.Collections.Generic;

namespace SylaVio
{
    public interface Spawner
    {
        string GetName();
        List<float> GetFrequencies();
        void SetEnable(bool value);
        bool IsEnable();
    }
}
