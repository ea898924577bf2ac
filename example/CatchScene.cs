// Builds the scene as its scene file would hold it.
using UnityEngine;

public static class CatchScene
{
    public static void Build()
    {
    }
}
