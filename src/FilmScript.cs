/*
 * Fades the Image on this object to transparent once StartAlpha is called, then deactivates the
 * object.
 */
using UnityEngine;
#pragma warning disable

public class FilmScript : MonoBehaviour
{
    GUITexture videoGUItex;
    bool alphaColor;


    void Start()
    {
        

    }

    void Update()
    {

        if (alphaColor) ChangeColor();
    }

    public void StartAlpha()
    {
        alphaColor = true;
    }

    private void ChangeColor()
    {
        UnityEngine.UI.Image colorImg = GetComponent<UnityEngine.UI.Image>();
        // Alpha drops by 0.5 per second, so a fully opaque image vanishes in about two seconds.
        colorImg.color -= new Color(0, 0, 0, Time.deltaTime * 0.5f);
        if (colorImg.color.a <= 0)
        {
            
            gameObject.SetActive(false);
        }
    }

}
