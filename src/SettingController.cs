using System.Collections.Generic;

/// <summary>
/// The player's settings, kept in a file on the device, and the views that show them.
/// </summary>
public class SettingController : IEzSaver
{
    private const string FileName = "Settings.json";

    public static SettingController Instance { get; } = new SettingController();

    private readonly List<IView<SettingUserEntity>> views = new List<IView<SettingUserEntity>>();

    public SettingUserEntity Setting => this.ReadFromFile<SettingUserEntity>(FileName);

    public void AddViewListener(IView<SettingUserEntity> view)
    {
        views.Add(view);
        view.OnDataChanged(Setting);
    }

    public void RemoveViewListener(IView<SettingUserEntity> view)
    {
        views.Remove(view);
    }

    /// <summary>
    /// A level above the muted 0.001 is also kept as the one that unmuting restores.
    /// </summary>
    public void SetSoundVolume(float volume)
    {
        SettingUserEntity setting = Setting;
        setting.SoundVolume = volume;
        if (volume > AudioVolumeManager.MutedVolume)
        {
            setting.LastNotMutedSoundVolume = volume;
        }
        this.WriteToFile(setting, FileName);
        foreach (var view in views.ToArray())
        {
            view.OnDataChanged(setting);
        }
    }
}
