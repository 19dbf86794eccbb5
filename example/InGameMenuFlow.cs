/*
 * Walks the in-game menu of a game already running: opens it, taps Sound twice, reads and closes
 * Help, then reopens the menu and confirms Quit. It prints the texts shown at each step and
 * finally the active scene.
 */
using System;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// The in-game menu during an offline game, e.g. `offline Players4Classic NoGroup Human,Ai menu`:
    /// opens it, taps Sound twice, opens Help, then quits with Yes; prints what the player sees.
    /// </summary>
    public static class InGameMenuFlow
    {
        public static void Run()
        {
            Host.Frames(10);
            InGameExtraPopupUi menu = Visualiser.instance.ExtraPopup;
            Host.Tap(Visualiser.instance.MenuButton);
            Console.WriteLine("Menu open: " + menu.gameObject.activeSelf + ", sound " + Sound(menu));
            for (int i = 0; i < 2; i++)
            {
                Host.Tap(ButtonOf(menu, "SoundButton"));
                Console.WriteLine("Sound tapped: " + Sound(menu));
            }

            Host.Tap(ButtonOf(menu, "HelpButton"));
            // Help is read from whatever has been spawned under this point, and its popup is
            // closed before the menu is reopened.
            GameObject help = GameObject.Find("/Canvas/HelpSystemSpawnHere");
            Console.WriteLine("Help: " + string.Join(" | ", Host.Texts(help)));
            Host.Tap(help.GetComponentInChildren<HelpPopupUi>().CloseButton);
            Host.Frame();

            Host.Tap(Visualiser.instance.MenuButton);
            Host.Tap(ButtonOf(menu, "QuitButton"));
            ConcedeGamePopupUI concede = menu.concedeGamePopup;
            Console.WriteLine("Quit: " + string.Join(" | ", Host.Texts(concede.gameObject)));
            Host.Tap(ButtonOf(concede, "YesButton"));
            Host.Frame();
            Console.WriteLine("Scene: " + Host.ActiveScene);
        }

        public static Button ButtonOf(Component popup, string button)
        {
            // Transform.Find matches only a child path by name, and a missing child gives null
            // here.
            return popup.transform.Find(button).GetComponent<Button>();
        }

        public static string Sound(InGameExtraPopupUi menu)
        {
            // Pairs the icon's visibility with the volume saved in the settings, so both the
            // screen and the stored value are printed.
            return (menu.SoundIcon.activeSelf ? "on" : "off") + ", saved level " + SettingController.Instance.Setting.SoundVolume;
        }
    }
}
