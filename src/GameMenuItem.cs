/*
 * A menu button that reports its item type to a MenuClickListener on click. It can also flash its
 * own Image by animating alpha up and back down in a coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameMenuItem : MonoBehaviour
{
    public GameMenuItemType itemType;
    public bool enabledItem = true;
    private Image highlightImage;
    private Button button;
    private MenuClickListener listener;
    private float duration = 0.05f;
    private float alphaHighlightStep = 0.1f;

    void Awake()
    {
        button = GetComponent<Button>();
        highlightImage = GetComponent<Image>();
        button.onClick.AddListener(OnClickHandler);

    }

    void Start()
    {
        // Applied in Start, after Awake has found the Button, so the inspector value of
        // enabledItem sets interactability.
        SetEnabled(enabledItem);
    }

    public void SetListener(MenuClickListener listener)
    {
        this.listener = listener;
    }

    public void Highlight()
    {
        if (!enabledItem) return;
        StartCoroutine("HighlightCoroutine");
    }

    IEnumerator HighlightCoroutine()
    {
        float startValue = highlightImage.color.a;
        // Raises alpha from its current value in 0.1 steps every 0.05 s, which takes about half a
        // second when starting from 0. After a pause, alpha falls from 1 to 0 at twice that pace.
        for (float i = startValue; i < 1f; i += alphaHighlightStep)
        {
            Color color = highlightImage.color;
            color.a = i;
            highlightImage.color = color;
            yield return new WaitForSeconds(duration);
        }

        yield return new WaitForSeconds(duration);

        for (float i = 1f; i >= 0f; i -= alphaHighlightStep)
        {
            Color color = highlightImage.color;
            color.a = i;
            highlightImage.color = color;
            yield return new WaitForSeconds(duration / 2);
        }
    }

    private void OnClickHandler()
    {
        if (listener != null)
            listener.OnMenuItemClick(itemType);
    }

    private void SetEnabled(bool value)
    {
        enabledItem = value;

        if (button != null)
            button.interactable = value;
    }
}
