/// <summary>
/// Channel of a WelnoriaAudioSource, matching its sfx, ambient and music volumes.
/// </summary>
public enum AudioType {
    Effect,
    Ambient,
    Music,
}
