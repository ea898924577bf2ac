/// <summary>
/// Defaults used when no settings are stored, serialized by SaveLoad as JSON.
/// </summary>
public class GameSettings
{
    public int BuildVersion = 9;
    public bool FirstStart = true;
    public bool SubtitleEnable = true;
    public bool MusicEnable = true;
    public bool VoiceEnable = true;
}
