/*
 * Runs the in-game menu popup for leaving or conceding, toggling sound effects and opening help.
 * ShowPopup records whether the player has finished, plus the resign source and action, which
 * Pressed_QuitButton hands to ConcedeGamePopupUI. While enabled it listens to SettingController.
 * OnDataChanged caches the settings, whose last unmuted volume the sound button restores, and
 * refreshes the sound icon.
 */
using System;
using DG.Tweening;
using Mirror;
using UnityEngine;

/// <summary>
/// the in game extra popup where you can quit or concede, toggle sound and open help
/// </summary>
public class InGameExtraPopupUi : PopupUI, IView<SettingUserEntity>
{
    SettingUserEntity _settingData; 
    
    public GameObject NoSoundIcon;
    public GameObject SoundIcon;
    public RectTransform bg;
    public GameObject ConcedeText;
    public GameObject ExitText;
    public ConcedeGamePopupUI concedeGamePopup;

    System.Action resignAction;
    NetworkPlayer resignSource;
    bool _playerFinished;
    
    public void ShowPopup(bool playerFinished, RectTransform buttonRect, NetworkPlayer source, System.Action action)
    {
        _playerFinished = playerFinished;
        ShowPopup();
        // The concede text shows only online while the player is still playing. The exit text
        // shows in every other case, so exactly one of the two is active.
        ConcedeText.SetActive( LaunchedGameMetaData.Instance.IsOnline && !playerFinished);
        ExitText.SetActive(!LaunchedGameMetaData.Instance.IsOnline | playerFinished);
        resignAction = action;
        resignSource = source;
        // Only the vertical position follows the button; x and z stay where they were.
        bg.position = new Vector3(bg.position.x, buttonRect.position.y, bg.position.z);
    }
    
    public void Pressed_QuitButton()
    {
        if (LaunchedGameMetaData.Instance.IsOnline)
        {
            // A finished online player goes straight to the main menu without confirming.
            if (_playerFinished)
            {
                new DataCarrier().LoadScene("MainMenu");
            }
            else
            {
                HidePopup();
                // An unfinished online player must confirm, and the confirmation receives the
                // resign source and action stored by ShowPopup.
                concedeGamePopup.ShowPopup(resignSource, resignAction, 
                    Localization.Get("InGame_Exit_Message_Online"),
                    Localization.Get("InGame_Exit_Title_Online"));   
            }
        }
        else
        {
            HidePopup();
            // Offline, confirming simply loads the main menu.
            concedeGamePopup.ShowPopup( () =>
                {
                    new DataCarrier().LoadScene("MainMenu");   
                },
                Localization.Get("InGame_Exit_Message_Offline"),
                Localization.Get("InGame_Exit_Title_Offline"));
        }
    }
    
    public void Pressed_SoundButton()
    {
        // Unmuting restores the last unmuted volume from the cached settings, and muting sets the
        // muted value. Each change goes to the audio manager and is also saved through
        // SettingController.
        if (AudioVolumeManager.Instance.IsSfxMuted())
        {
            AudioVolumeManager.Instance.SetSfxVolume(_settingData.LastNotMutedSoundVolume);
            SettingController.Instance.SetSoundVolume(_settingData.LastNotMutedSoundVolume);
        }
        else
        {
            AudioVolumeManager.Instance.SetSfxVolume(AudioVolumeManager.MutedVolume);
            SettingController.Instance.SetSoundVolume(AudioVolumeManager.MutedVolume);

        }
        // The icon is read back from the audio manager rather than assumed from the branch taken.
        SetSoundIcon();
    }
    
    public void Pressed_HelpButton()
    {
        HidePopup();
        // Each press creates a new help instance from the prefab.
        var helpSystemPopupUi = Instantiate(Resources.Load<HelpPopupUi>("UiPrefabs/HelpSystem"));
        switch (LaunchedGameMetaData.Instance.BoardType)
        {
            case Board.BoardType.Players4Classic:
            case Board.BoardType.Players6Classic:
                // Parenting with worldPositionStays false makes the instance take its layout from
                // the spawn point under the Canvas.
                helpSystemPopupUi.transform.SetParent(GameObject.Find("/Canvas/HelpSystemSpawnHere").transform, false);
                helpSystemPopupUi.InitHelpSystem(HelpSystemDatabase.HelpSystemSections.Classic);
                break;
            case Board.BoardType.Players4Ludo:
            case Board.BoardType.Players6Ludo:
                helpSystemPopupUi.transform.SetParent(GameObject.Find("/Canvas/HelpSystemSpawnHere").transform, false);
                helpSystemPopupUi.InitHelpSystem(HelpSystemDatabase.HelpSystemSections.Modern);
                break;
            default:
                // Board types other than the four listed throw.
                throw new Exception("wrong board type");
        }
    }
    
    void SetSoundIcon()
    {
        var isMuted = AudioVolumeManager.Instance.IsSfxMuted();
        NoSoundIcon.SetActive(isMuted);
        SoundIcon.SetActive(!isMuted);
    }
    
    
    void OnEnable()
    {
        SettingController.Instance.AddViewListener(this);
    }
    void OnDisable()
    {
        SettingController.Instance.RemoveViewListener(this);
    }
    
    /// <summary>
    /// Caching the settings here is what gives Pressed_SoundButton its restore volume.
    /// </summary>
    public void OnDataChanged(SettingUserEntity data)
    {
        _settingData = data;
        SetSoundIcon();
    }

    public void OnFailedGetInitData()
    {
    }
}
