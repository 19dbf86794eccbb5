/*
 * Builds the main menu's customization page under the canvas's "Customize" object, or under the
 * canvas itself if there is none. The page is inactive, and the manager, the page UI and the four
 * tab components all sit on its one object. Use links the manager and the tabs to each other,
 * destroying any other object that a reference already pointed to. The three item tabs then get
 * the container record loaded from Resources. Grouped toggles are made for the tabs and the
 * colours, and the confirm button and the video popup are wired. The page UI is returned.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The customization page of the "MainMenu" scene, on the shell's Customize panel and closed
    /// until it is shown: the manager, the page and its four tabs on one object as the code finds
    /// them, the tab and colour toggles, the item record prefab, the buy button, the video popup
    /// and the VIP popup's spawn point.
    /// </summary>
    public static class CustomizationMenu
    {
        public static DicesPageUI Build(Canvas canvas)
        {
            Child(canvas.transform, "VipPopupSpawnHere");
            // includeInactive true lets a hidden Customize panel still be found.
            Transform panel = canvas.GetComponentsInChildren<Transform>(true).FirstOrDefault(t => t.name == "Customize") ?? canvas.transform;
            GameObject page = Child(panel, "DicesPage").gameObject;
            // The object is deactivated before the components are added, so Unity holds back their
            // Awake until the page is first shown, and by then every reference below is set.
            page.SetActive(false);
            var manager = page.AddComponent<CustomizationManager>();
            var ui = page.AddComponent<DicesPageUI>();
            var colors = page.AddComponent<DicesPageColorTabUi>();
            var dice = page.AddComponent<DicesPageDiceTabUi>();
            var ring = page.AddComponent<DicesPageRingTabUi>();
            var symbol = page.AddComponent<DicesPageSymbolTabUi>();

            manager.dicesPageUI = Use(manager.dicesPageUI, ui);
            manager.dicesPageColorTabUi = Use(manager.dicesPageColorTabUi, colors);
            manager.dicesPageDiceTabUi = Use(manager.dicesPageDiceTabUi, dice);
            manager.dicesPageRingTabUi = Use(manager.dicesPageRingTabUi, ring);
            manager.dicesPageSymbolTabUi = Use(manager.dicesPageSymbolTabUi, symbol);
            ui.CustomizationManager = Use(ui.CustomizationManager, manager);
            colors.CustomizationManager = Use(colors.CustomizationManager, manager);
            dice.CustomizationManager = Use(dice.CustomizationManager, manager);
            ring.CustomizationManager = Use(ring.CustomizationManager, manager);
            symbol.CustomizationManager = Use(symbol.CustomizationManager, manager);

            GameObject record = Resources.Load<CustomizationContainerRecordUi>("CustomizationContainer").gameObject;
            // The three tabs share the one loaded record. The object each tab's field held before
            // is destroyed unless it already is that record.
            dice.CustomizationContainerPrefab = Use(dice.CustomizationContainerPrefab.transform, record.transform).gameObject;
            ring.CustomizationContainerPrefab = Use(ring.CustomizationContainerPrefab.transform, record.transform).gameObject;
            symbol.CustomizationContainerPrefab = Use(symbol.CustomizationContainerPrefab.transform, record.transform).gameObject;

            // The tabs pass no listener. For the colours, the prefix "Colour4 " gives a group
            // named "Colour4Group" and toggles "Colour4 0" to "Colour4 3".
            ui.CustomTabs = Toggles(page.transform, "Tab", new[] { "Dice", "Ring", "Symbol", "Colour" }, null);
            colors.Colors4 = Toggles(page.transform, "Colour4 ", Enumerable.Range(0, 4).Select(i => i.ToString()).ToArray(), colors.On4ColorToggleValueChanged);
            colors.Colors6 = Toggles(page.transform, "Colour6 ", Enumerable.Range(0, 6).Select(i => i.ToString()).ToArray(), colors.On6ColorToggleValueChanged);
            // The confirm button serves as the manager's buy button, and its listeners show the
            // loading before the purchase handler runs.
            manager.buyButtonLoading.button = Use(manager.buyButtonLoading.button, ui.ConfirmButton);
            ui.ConfirmButton.onClick.AddListener(manager.buyButtonLoading.ShowLoading);
            ui.ConfirmButton.onClick.AddListener(ui.Pressed_ConfirmButton_BuyCustoms);

            CustomItemExtraMenuPopupUi videoPopup = ui.CustomItemExtraMenuPopupUi;
            videoPopup.WatchButton.onClick.AddListener(videoPopup.Pressed_WatchButton);
            // The cancel button is a new child with a Button added, wired to the popup's cancel
            // handler.
            Child(videoPopup.transform, "CancelButton").gameObject.AddComponent<Button>().onClick.AddListener(videoPopup.Pressed_CancelButton);
            GameScene.Popup(videoPopup);
            return ui;
        }

        /// <summary>
        /// Sets a reference as the scene does, in place of the blank object the engine made for it.
        /// </summary>
        private static T Use<T>(T made, T actual) where T : Component
        {
            // For the blank object the engine made, a reference equal to the one passed in is
            // kept. Any other object is destroyed at the end of the frame, and the passed-in
            // reference is returned either way.
            if (made != null && made != actual)
                Object.Destroy(made.gameObject);
            return actual;
        }

        private static Toggle[] Toggles(Transform parent, string prefix, string[] names, UnityEngine.Events.UnityAction<bool> onChanged)
        {
            // The ToggleGroup keeps at most one toggle of the group on at a time.
            var group = Child(parent, prefix.Trim() + "Group").gameObject.AddComponent<ToggleGroup>();
            return names.Select(name =>
            {
                var toggle = Child(group.transform, prefix + name).gameObject.AddComponent<Toggle>();
                toggle.group = group;
                // A null handler adds no listener.
                if (onChanged != null)
                    toggle.onValueChanged.AddListener(onChanged);
                return toggle;
            }).ToArray();
        }

        private static Transform Child(Transform parent, string name)
        {
            var go = new GameObject(name);
            // worldPositionStays false keeps the child's local position and scale relative to the
            // new parent.
            go.transform.SetParent(parent, false);
            return go.transform;
        }
    }
}
