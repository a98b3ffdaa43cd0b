/// <summary>
/// Sound channel, muted and turned down separately. Audio definitions store the number. Being
/// global, it hides UnityEngine.AudioType.
/// </summary>
public enum AudioType
{
    SFX = 0,
    Ambient = 1,
}
