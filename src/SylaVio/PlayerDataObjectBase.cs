/*
 * Serializable empty base that PlayerDataManager requires of its data types.
 */
using System;

namespace SylaVio
{
    [Serializable]
    public abstract class PlayerDataObjectBase
    {
    }
}
