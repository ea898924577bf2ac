/*
 * Plays three assigned clips as one-shot sounds placed at the main camera's position, one clip per
 * private parameterless method.
 */
using UnityEngine;

public class ProdavshicaAnimEvents : MonoBehaviour {

    public AudioClip step1;
    public AudioClip step2;
    public AudioClip slap;

    void Footstep1 ()
    {
        AudioSource.PlayClipAtPoint(step1, Camera.main.transform.position);
    }
    void Footstep2()
    {
        AudioSource.PlayClipAtPoint(step2, Camera.main.transform.position);
    }

    void PlaySlap ()
    {
        AudioSource.PlayClipAtPoint(slap, Camera.main.transform.position);
    }
}
