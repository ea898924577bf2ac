// Stand-in for the bird-flock asset's LandingSpotController: only the messages this game sends; keeps the flock's state.
using UnityEngine;

public class LandingSpotController : MonoBehaviour
{
    public bool landed = true;
    public float[] radii;

    public void ScareAll()
    {
        landed = false;
    }

    public void LandAll()
    {
        landed = true;
    }

    public void ResetBirdsSpeed(float[] radiuses)
    {
        radii = radiuses;
    }
}
