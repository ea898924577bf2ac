// Builds the scene as its scene file would hold it.
using UnityEngine;

public static class ComicsScene
{
    public static void Build()
    {
    }
}
