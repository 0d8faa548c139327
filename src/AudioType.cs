/// <summary>
/// Music loops as area music; OneShot plays once for the life of the AudioManager.
/// </summary>
public enum AudioType
{
    Music,
    OneShot
}
