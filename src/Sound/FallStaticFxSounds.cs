namespace Assets.Scripts.Sound
{
    /// <summary>
    /// Weather sounds; each name is the SoundManager key of its clip.
    /// </summary>
    public enum FallStaticFxSounds
    {
        rain_looped,
        thunder_far,
        thunder_near
    }
}
