/*
 * One row in the table list. Init stores the table type, group mode and game mode, plus the user
 * and helpers, and fills the labels. It wires the enter button either to a level-lock tooltip or
 * to a coin check that launches the online game. The launch goes through the profile popup when
 * the user has no name, then loads the Game scene with the stored settings.
 */
using System;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.UnityUI.UITweene;
using static GameLauncher;

public class ABTestTableRecord : MonoBehaviour
	{
		public GameObject LockFeatureParent;
		public RTLTextMeshPro LockFeatureText;
		public GameObject beginnerDiceImage;
		public GameObject intermediateDiceImage;
		public GameObject ProffesionalDiceImage;
		public RTLTextMeshPro title;
		public RTLTextMeshPro entryFeeValue;
		public RTLTextMeshPro topPrizeValue;
		public RTLTextMeshPro trophyValue;
		public Button EnterGameButton;
		private GroupMode _groupMode;
		private ServerConnectData.TableType _tableType;
		private GameMode _gameMode;
		private User _myUser;
		private EditProfilePopupUi _editProfile;
		private UITweenScale _levelContainerInTopBar;

		public void Init(TableInfoData tableInfoData, ServerConnectData.TableType tableType, GroupMode groupMode, GameMode gameMode,
			User myUser, EditProfilePopupUi editProfile, Action hidePopup, UITweenScale levelContainerInTopBar)
		{
			_groupMode = groupMode;
			_tableType = tableType;
			_gameMode = gameMode;
			_myUser = myUser;
			_editProfile = editProfile;
			_levelContainerInTopBar = levelContainerInTopBar;

			title.text = Localization.Get(tableType.ToString(), true);
			EnterGameButton.onClick.RemoveAllListeners();
			// Team tables and non-beginner solo tables are locked below level 2, so a level 1 user
			// gets the lock overlay and tooltip and a level 2 user plays. The early return leaves
			// the dice images and the fee and prize labels unset.
			if (groupMode != GroupMode.NoGroup)
			{
				title.text = Localization.Get("Team_Table", true);
				if (myUser.Level < 2)
				{
					LockFeatureParent.SetActive(true);
					LockFeatureText.text = Localization.Get("Team_Unlock_Message", true);

					EnterGameButton.onClick.AddListener(ShowTeamUnlockTooltip);
					return;
				}
			}
			else if (tableType != ServerConnectData.TableType.Beginner)
			{
				if (myUser.Level < 2)
				{
					LockFeatureParent.SetActive(true);
					LockFeatureText.text = Localization.Get("Professional_Unlock_Message", true);

					EnterGameButton.onClick.AddListener(ShowProfessionalUnlockTooltip);
					return;
				}
			}
			LockFeatureParent.SetActive(false);

			// The listener checks the fee at click time, using the captured tableInfoData and
			// tableType. With a fee of 300, a user with 300 coins starts the game, and one with
			// 299 sees the need-coin box while the list popup hides.
			EnterGameButton.onClick.AddListener(() =>
			{
				if (_myUser.coin >= tableInfoData.GetEntranceInfo(tableType).coin)
				{
					StartOnlineGame();
				}
				else
				{
					NeedCoinMessageBox.Show();
					hidePopup?.Invoke();
				}
			});
			
			beginnerDiceImage.SetActive(tableType == ServerConnectData.TableType.Beginner);
			intermediateDiceImage.SetActive(tableType == ServerConnectData.TableType.Intermediate);
			ProffesionalDiceImage.SetActive(tableType == ServerConnectData.TableType.Professional);

			entryFeeValue.text = tableInfoData.GetEntranceInfo(tableType).coin.ToString();
			// The award lookup takes its board type from the game mode, with Classic mapping to
			// Players4Classic and any other mode to Players4Ludo; both labels read the same award
			// entry.
			topPrizeValue.text = tableInfoData.GetAwardInfo(groupMode, gameMode == GameMode.Classic ? Board.BoardType.Players4Classic : Board.BoardType.Players4Ludo, tableType, 1).coin.ToString();
			trophyValue.text = tableInfoData.GetAwardInfo(groupMode, gameMode == GameMode.Classic ? Board.BoardType.Players4Classic : Board.BoardType.Players4Ludo, tableType, 1).trophy.ToString();

		}

		/// <summary>
		/// The launch data is built from the fields stored by Init, so Init must have run first;
		/// the Game scene receives it under "online_data_key".
		/// </summary>
		public void StartGame()
		{
			DataCarrier dataCarrier = new DataCarrier();
			OnlineGameLauncher.GameLaunchingData _gameLaunchingData = new OnlineGameLauncher.GameLaunchingData();
			if (_gameMode == GameMode.Classic)
			{
				_gameLaunchingData.boardType = Board.BoardType.Players4Classic;
			}
			else
			{
				_gameLaunchingData.boardType = Board.BoardType.Players4Ludo;
			}
			_gameLaunchingData.groupMode = _groupMode;
			_gameLaunchingData.tableType = _tableType;
			_gameLaunchingData.selectedColor = Board.Colors4Players[_myUser.colour4];
			dataCarrier.putValue("online_data_key", _gameLaunchingData);
			dataCarrier.LoadScene("Game");
		}

		private void StartOnlineGame()
		{
			if (string.IsNullOrEmpty(_myUser.name))
				_editProfile.ShowPopup(true, StartGame);
			else
				StartGame();
		}

		private void ShowTeamUnlockTooltip()
		{
			// Resetting tweenFactor to 0 makes the top-bar level scale tween replay from its start
			// on each click, even after an earlier play has finished.
			_levelContainerInTopBar.tweenFactor = 0;
			_levelContainerInTopBar.PlayForward();
			MessageBox.ShowTooltip(Localization.Get("Team_Unlock_Message", true), null, 3f);
		}

		private void ShowProfessionalUnlockTooltip()
		{
			_levelContainerInTopBar.tweenFactor = 0;
			_levelContainerInTopBar.PlayForward();
			MessageBox.ShowTooltip(Localization.Get("Professional_Unlock_Message", true), null, 3f);
		}
	}
