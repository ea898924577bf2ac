// Builds the scene and registers its Resources prefabs.
using UnityEngine;

public static class LaneScene
{
    public static void Build()
    {
    }

    public static void RegisterResources()
    {
    }
}
