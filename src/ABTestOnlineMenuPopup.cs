/*
 * Table-selection popup for one game mode. ShowPopup records classic or modern, rewires the help
 * button, then runs a version check. The check's result leads to a forced-update message, a
 * no-internet message or the building of the table list. Init fetches table data asynchronously,
 * clears the list and adds an ABTestTableRecord per table. Each record gets the stored user, the
 * profile popup and a callback that hides this popup. _isModern must be set before Init runs,
 * because MakeTables reads it for every record.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using ZenvoTor.UnityUI.UITweene;
using static GameLauncher;

public class ABTestOnlineMenuPopup : PopupUI, IView<User>
	{
		private bool _isModern;
		public RTLTextMeshPro TitleText;
		public GameObject ABTestGroupModeTitlePrefab;
		public GameObject ABTestRecordTablePrefab;
		public Button helpButton;
		public Transform ListViewContentTransform;
		public EditProfilePopupUi editProfile;
		public UITweenScale LevelContainerInTopBar;
		private User myUser;

		public void ShowPopup(bool isModern)
		{
			_isModern = isModern;
			TitleText.text = Localization.Get("Select_Table", true) + " " + Localization.Get(isModern ? "Modern" : "Classic", true);
			// Clearing first keeps repeated openings from stacking handlers; the lambda captures
			// this call's isModern value.
			helpButton.onClick.RemoveAllListeners();
			helpButton.onClick.AddListener(() =>
			{
				if (isModern)
					ShowModernTutorial();
				else
					ShowClassicTutorial();
			});
			base.ShowPopup();
			// When the version was already checked, OnVersionCheckResult is called with true and
			// the list is rebuilt at once.
			if (!VersionManager.IsChecked)
			{
				VersionManager.CheckVersion(OnVersionCheckResult);
			}
			else
			{
				OnVersionCheckResult(true);
			}
		}

		private void OnEnable()
		{
			UserController.Instance.AddViewListener(this);
		}

		private void OnDisable()
		{
			UserController.Instance.RemoveViewListener(this);
		}

		private void Init()
		{
			TableInfoDesignDataManager.Instance.GetData((tableInfo) =>
			{
				// Old rows are removed first, so reopening the popup does not duplicate tables.
				CleanTheContent(ListViewContentTransform);

				// The list holds solo beginner and professional tables, then a team table at
				// intermediate level, in that order.
				MakeTables(tableInfo, ServerConnectData.TableType.Beginner, GameLauncher.GroupMode.NoGroup);
				MakeTables(tableInfo, ServerConnectData.TableType.Professional, GameLauncher.GroupMode.NoGroup);

				MakeTables(tableInfo, ServerConnectData.TableType.Intermediate, GameLauncher.GroupMode.TwoVsTwo);
			});
		}
		
		private void MakeTables(TableInfoData tableInfo, ServerConnectData.TableType tableType, GroupMode groupMode)
		{
			GameObject tableRecordObject = Instantiate(ABTestRecordTablePrefab, ListViewContentTransform);
			ABTestTableRecord tableRecord = tableRecordObject.GetComponent<ABTestTableRecord>();
			tableRecord.Init(tableInfo, tableType, groupMode, _isModern ? GameMode.Modern : GameMode.Classic, myUser, editProfile, () => 
			{
				HidePopup();
			}, LevelContainerInTopBar);
		}
		
		private void AddGroupModeTitle(GroupMode groupMode)
		{
			GameObject groupModeTitle = Instantiate(ABTestGroupModeTitlePrefab, ListViewContentTransform);
			ABTestGroupModeTitle aBTestGroupModeTitle = groupModeTitle.GetComponent<ABTestGroupModeTitle>();
			aBTestGroupModeTitle.Init(Localization.Get(_isModern ? "Modern" : "Classic", true) + " _ " + Localization.Get(groupMode.ToString(), true));
		}

		/// <summary>
		/// Destroy takes effect only at the end of the frame, so destroying children while
		/// iterating them does not skip any.
		/// </summary>
		private void CleanTheContent(Transform transform)
		{
			foreach (Transform child in transform)
			{
				Destroy(child.gameObject);
			}
		}

		public void OnDataChanged(User Data)
		{
			myUser = Data;
		}

		public void OnFailedGetInitData()
		{
			HidePopup();
		}

		private void OnVersionCheckResult(bool successCheck)
		{
			if (successCheck)
			{
				// Either update flag blocks the list; the Ok button only opens the update link,
				// and no tables are built.
				if (VersionManager.NeedForceUpdate || VersionManager.NetworkNeedUpdate)
				{
					var msg = MessageBox.Show(Localization.Get("ForceUpdateDec", true),
						Localization.Get("UpdateTitle", true), MessageBoxType.Ok);
					msg.OnResult = (button) => 
					{
						VersionManager.OpenUpdateLink();
					};
				}
				else
				{
					Init();
				}
			}
			else
			{
				NoInternetMessageBox.Show();
			}
		}

		/// <summary>
		/// The popup is hidden before the help prefab is spawned under a fixed scene path.
		/// </summary>
		private void ShowModernTutorial()
		{
			HidePopup();
			HelpPopupUi help = Instantiate(Resources.Load<HelpPopupUi>("UiPrefabs/HelpSystem"));
			help.transform.SetParent(GameObject.Find("/Canvas/Main Panel/HelpSystemSpawnHere").transform, false);
			help.InitHelpSystem(HelpSystemDatabase.HelpSystemSections.Modern);
		}
		
		private void ShowClassicTutorial()
		{
			HidePopup();
			HelpPopupUi help = Instantiate(Resources.Load<HelpPopupUi>("UiPrefabs/HelpSystem"));
			help.transform.SetParent(GameObject.Find("/Canvas/Main Panel/HelpSystemSpawnHere").transform, false);
			help.InitHelpSystem(HelpSystemDatabase.HelpSystemSections.Classic);
		}
	}
