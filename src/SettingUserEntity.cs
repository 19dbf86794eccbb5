/// <summary>
/// The player's own settings as kept on the device. Sound volumes run from 0.001 (muted) to 1.
/// </summary>
public class SettingUserEntity
{
    public float SoundVolume = 1;
    public float LastNotMutedSoundVolume = 1;
}
