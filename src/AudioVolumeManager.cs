using UnityEngine;

/// <summary>
/// The volume of the sound effects; created on first access at the player's saved sound level.
/// </summary>
public class AudioVolumeManager : MonoBehaviour
{
    public const float MutedVolume = 0.001f;

    private static AudioVolumeManager instance;

    public static AudioVolumeManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new GameObject("AudioVolumeManager").AddComponent<AudioVolumeManager>();
            }
            return instance;
        }
    }

    private float sfxVolume;

    private void Awake()
    {
        sfxVolume = SettingController.Instance.Setting.SoundVolume;
    }

    public bool IsSfxMuted()
    {
        return sfxVolume <= MutedVolume;
    }

    public void SetSfxVolume(float volume)
    {
        sfxVolume = volume;
    }
}
