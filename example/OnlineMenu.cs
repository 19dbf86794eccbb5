/*
 * Builds in code the online objects of the menu and the splash. BuildSplash puts each design data
 * manager on its own new object. Build hangs an ABTestManager under the canvas, gives both of its
 * mode-button groups a Classic and a Modern button wired to the manager, and readies the table
 * popup and the name popup, which the two end up sharing. The private Child helper makes a named
 * object under a parent and keeps its local layout.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The online part of the "MainMenu" scene: the mode buttons of the A/B test, the table popup
    /// with its row prefab, and the name popup; and the design data managers of the "Splash" scene.
    /// </summary>
    public static class OnlineMenu
    {
        public static void BuildSplash()
        {
            // One object a manager: a duplicate manager destroys its whole object.
            new GameObject("RemoteConfigManager").AddComponent<RemoteConfigManager>();
            new GameObject("ShopItemsConfigsDataManager").AddComponent<ShopItemsConfigsDataManager>();
            new GameObject("ShopItemsDataManager").AddComponent<ShopItemsDataManager>();
            new GameObject("SpinnerDesignDataManager").AddComponent<SpinnerDesignDataManager>();
            new GameObject("TableInfoDesignDataManager").AddComponent<TableInfoDesignDataManager>();
            new GameObject("UserHasPromotionDataManager").AddComponent<UserHasPromotionDataManager>();
            new GameObject("WeeklyAwardDataManager").AddComponent<WeeklyAwardDataManager>();
        }

        public static ABTestManager Build(Canvas canvas)
        {
            var helpSpawn = new GameObject("HelpSystemSpawnHere");
            // The help spawn point goes under the canvas's existing "Main Panel" when there is
            // one; otherwise a new "Main Panel" is made to hold it.
            helpSpawn.transform.SetParent(canvas.transform.Find("Main Panel") ?? Child(canvas.transform, "Main Panel"), false);

            var manager = Child(canvas.transform, "ABTestManager").gameObject.AddComponent<ABTestManager>();
            // Both the default and the variant groups get identically named buttons with the same
            // handlers, so the same two buttons exist whichever group is in use.
            foreach (GameObject buttons in new[] { manager.DefaultGameModeButtons, manager.VariantGameModeButtons })
            {
                Child(buttons.transform, "ClassicButton").gameObject.AddComponent<Button>().onClick.AddListener(manager.Pressed_ClassicGameButton);
                Child(buttons.transform, "ModernButton").gameObject.AddComponent<Button>().onClick.AddListener(manager.Pressed_ModernGameButton);
            }

            var tables = manager.aBTestOnlineMenuPopup;
            // The table popup's own name popup is destroyed and replaced by the manager's
            // _editProfile, so both refer to one name popup.
            Object.Destroy(tables.editProfile.gameObject);
            tables.editProfile = manager._editProfile;
            // The row prefab is the GameObject of the ABTestTableRecord that Resources holds under
            // "ABTestTableRecord".
            tables.ABTestRecordTablePrefab = Resources.Load<ABTestTableRecord>("ABTestTableRecord").gameObject;
            GameScene.Popup(tables);

            var editProfile = manager._editProfile;
            Child(editProfile.transform, "Title").gameObject.AddComponent<Text>().text = "Choose your name";
            Child(editProfile.transform, "ConfirmButton").gameObject.AddComponent<Button>().onClick.AddListener(editProfile.Pressed_ConfirmButton);
            editProfile.CloseButton.onClick.AddListener(editProfile.HidePopup);
            GameScene.Popup(editProfile);
            return manager;
        }

        private static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(parent, false);
            return go.transform;
        }
    }
}
