/*
 * Menu entry point for the two game modes. Start picks which button set to show from a remote
 * config value. The button handlers then send the player either straight into a beginner
 * four-player online game or into ABTestOnlineMenuPopup's table list. The current User arrives
 * through OnDataChanged while this component is enabled, and the handlers read coin, xp, name and
 * colour4 from it. Modern mode also checks a saved flag, so the tutorial prompt appears once
 * before the normal route.
 */
using UnityEngine;

public class ABTestManager : MonoBehaviour, IView<User>, IEzSaver
{
    private const string FileName = "ABTest";

    public GameObject DefaultGameModeButtons;
    public GameObject VariantGameModeButtons;

    public ABTestOnlineMenuPopup aBTestOnlineMenuPopup;

    public EditProfilePopupUi _editProfile;

    private User _user;

    private void Start()
    {
        // Only the exact value "Dual" shows the variant buttons; "Ludo", an empty value or
        // anything else shows the default set.
        switch (RemoteConfigManager.Instance.GetValueString("DefaultGameMode"))
        {
            case "Dual":
                DefaultGameModeButtons.SetActive(false);
                VariantGameModeButtons.SetActive(true);
                break;
            case "Ludo":
            default:
                DefaultGameModeButtons.SetActive(true);
                VariantGameModeButtons.SetActive(false);
                break;
        }
    }
    /// <summary>
    /// Registering here and removing in OnDisable ties the listener to this object's active state,
    /// and _user is refreshed through OnDataChanged in between.
    /// </summary>
    private void OnEnable()
    {
        UserController.Instance.AddViewListener(this);
    }
    private void OnDisable()
    {
        UserController.Instance.RemoveViewListener(this);
    }

    /// <summary>
    /// Saved under FileName; it records only whether the modern tutorial prompt has been answered.
    /// </summary>
    public class ABTestData
    {
        public bool isSeenModernTutorial;
    }
    public void Pressed_ClassicGameButton()
    {
        // A player with any xp chooses a table in the popup; a player at 0 xp goes straight to the
        // beginner table.
        if(_user.xp > 0)
            aBTestOnlineMenuPopup.ShowPopup(false);
        else
            StartClassicOnlineGame();
    }

    public void Pressed_ModernGameButton()
    {
        ABTestData data = this.ReadFromFile<ABTestData>(FileName);
        if(data.isSeenModernTutorial)
        {
            if (_user.xp > 0)
                aBTestOnlineMenuPopup.ShowPopup(true);
            else
                StartModernOnlineGame();
        }
        else
        {
            MessageBox.Show(Localization.Get("See_Modern_Tutorial_Message", true), Localization.Get("Modern_Help", true), MessageBoxType.YesNo).OnResult = (button =>
            {
                // The flag is written before branching, so the prompt is shown only once whether
                // the player answers Yes or No.
                data.isSeenModernTutorial = true;
                this.WriteToFile(data, FileName, false);

                if (button == MessageBoxButtonType.Yes)
                {
                    ShowModernTutorial();
                }
                else
                {
                    if (_user.xp > 0)
                        aBTestOnlineMenuPopup.ShowPopup(true);
                    else
                        StartModernOnlineGame();
                }
            });
        }
    }

    public void OnDataChanged(User Data)
    {
        _user = Data;
    }
    public void OnFailedGetInitData()
    {

    }

    /// <summary>
    /// The beginner entrance fee is checked inside the table data callback: with 100 coins and a
    /// fee of 100 the game starts, and with 99 the need-coin box shows. The launch data reaches the
    /// Game scene under "online_data_key".
    /// </summary>
    public void StartClassicGame()
    {
		TableInfoDesignDataManager.Instance.GetData((tableInfoData) =>
		{
			if (_user.coin < tableInfoData.GetEntranceInfo(ServerConnectData.TableType.Beginner).coin)
			{
				NeedCoinMessageBox.Show();
			}
			else
			{
				DataCarrier dataCarrier = new DataCarrier();
				OnlineGameLauncher.GameLaunchingData _gameLaunchingData = new OnlineGameLauncher.GameLaunchingData();
				_gameLaunchingData.boardType = Board.BoardType.Players4Classic;
				_gameLaunchingData.groupMode = GameLauncher.GroupMode.NoGroup;
				_gameLaunchingData.tableType = ServerConnectData.TableType.Beginner;
				_gameLaunchingData.selectedColor = Board.Colors4Players[_user.colour4];
				dataCarrier.putValue("online_data_key", _gameLaunchingData);
				dataCarrier.LoadScene("Game");
			}
		});
	}

	/// <summary>
	/// Same as StartClassicGame except that the board type is Players4Ludo.
	/// </summary>
	public void StartModernGame()
	{
		TableInfoDesignDataManager.Instance.GetData((tableInfoData) =>
		{
			if (_user.coin < tableInfoData.GetEntranceInfo(ServerConnectData.TableType.Beginner).coin)
			{
				NeedCoinMessageBox.Show();
			}
			else
			{
				DataCarrier dataCarrier = new DataCarrier();
				OnlineGameLauncher.GameLaunchingData _gameLaunchingData = new OnlineGameLauncher.GameLaunchingData();
				_gameLaunchingData.boardType = Board.BoardType.Players4Ludo;
				_gameLaunchingData.groupMode = GameLauncher.GroupMode.NoGroup;
				_gameLaunchingData.tableType = ServerConnectData.TableType.Beginner;
				_gameLaunchingData.selectedColor = Board.Colors4Players[_user.colour4];
				dataCarrier.putValue("online_data_key", _gameLaunchingData);
				dataCarrier.LoadScene("Game");
			}
		});
	}

	/// <summary>
	/// A player without a name goes through the profile popup first, and the popup is given
	/// StartClassicGame to continue with.
	/// </summary>
	private void StartClassicOnlineGame()
    {
        if (string.IsNullOrEmpty(_user.name))
            _editProfile.ShowPopup(true, StartClassicGame);
        else
            StartClassicGame();
    }

	private void StartModernOnlineGame()
	{
		if (string.IsNullOrEmpty(_user.name))
			_editProfile.ShowPopup(true, StartModernGame);
		else
			StartModernGame();
	}

	private void ShowModernTutorial()
    {
        HelpPopupUi help = Instantiate(Resources.Load<HelpPopupUi>("UiPrefabs/HelpSystem"));
        help.transform.SetParent(GameObject.Find("/Canvas/Main Panel/HelpSystemSpawnHere").transform, false);
        help.InitHelpSystem(HelpSystemDatabase.HelpSystemSections.Modern);
    }
}
