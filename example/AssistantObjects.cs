// The assistant, the fade and the text layout placed in the adventure scene as its inspector would.
using UnityEngine;

public static class AssistantObjects
{
    public static void Place()
    {
    }
}
