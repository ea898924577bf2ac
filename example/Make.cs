// Helpers for the scene builders: objects, buttons, labels and silent clips,
// set in code as a scene file would hold them.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class Make
{
    public static GameObject Object(string name, Transform parent = null)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent, false);
        return go;
    }

    public static T Add<T>(string name, Transform parent = null) where T : Component
    {
        return Object(name, parent).AddComponent<T>();
    }

    public static Button Button(string name, Transform parent, UnityAction onClick = null)
    {
        Button button = Add<Button>(name, parent);
        if (onClick != null)
            button.onClick.AddListener(onClick);
        return button;
    }

    public static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Add<Text>(name, parent);
        label.text = text;
        return label;
    }

    // A silent clip of the given length: the art is blank.
    public static AudioClip Clip(string name, float seconds)
    {
        return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
    }

    public static AudioClip[] Clips(string name, int count, float seconds)
    {
        AudioClip[] clips = new AudioClip[count];
        for (int i = 0; i < count; i++)
            clips[i] = Clip(name + i, seconds);
        return clips;
    }
}
