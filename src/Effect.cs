/// <summary>
/// Sprite effects that SpriteEffect.make adds to an object and SpriteEffect.destroy removes.
/// </summary>
public enum Effect {
    Blur,
    RGBSplit,
    Shadow,
    MotionBlur,
}
