// Builds the scene as its scene file would hold it.
using UnityEngine;

public static class AdventureScene
{
    public static void Build()
    {
    }
}
