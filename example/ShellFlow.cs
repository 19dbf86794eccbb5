/*
 * Drives the main menu the way a player would and prints what it shows after each step. Run waits
 * for the menu after sign-in, swipes and taps between pages, then hands the menu object to
 * PressKeys for the popup, arena and dice keys. The helpers Page, Toggle and Glow read the static
 * page index of SimpleSwipeGesture and find objects by their hierarchy paths, so they need the
 * MainMenu scene loaded.
 */
using System;
using System.Linq;
using StandIn;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Starts as the player does (Splash, sign-in against GAME_SERVER, MainMenu), drags the menu
    /// to the next page, taps the shop's tab, flicks twice back home, waits for the splash to fade,
    /// presses the keys that the menu reads, and prints what the player reads on the way and
    /// whether the home page's glow is culled.
    /// </summary>
    public static class ShellFlow
    {
        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            // Game time is taken here so that the splash's fade can later be timed from the moment
            // the menu loaded.
            float menuLoaded = Time.time;
            Console.WriteLine("Scene: " + Host.ActiveScene + ", page " + Page());

            Host.Frames(3);
            // A 500-pixel drag to the left in a tenth of a second; waiting for the toggle at the
            // new index makes sure the tab bar has followed the swipe, not only the index.
            Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
            Host.RunUntil(() => Toggle(SimpleSwipeGesture._currentIndex).isOn, 5f);
            Console.WriteLine("After a drag to the left: page " + Page() + ", the home page's glow " + Glow());

            // Setting isOn in code stands in for the tap; the wait holds until both the toggle and
            // the swipe index are back on page 0.
            Toggle(0).isOn = true;
            Host.RunUntil(() => Toggle(0).isOn && SimpleSwipeGesture._currentIndex == 0, 5f);
            Console.WriteLine("After a tap on the " + ShellMenu.Pages[0] + " tab: page " + Page());

            for (int flick = 0; flick < 2; flick++)
            {
                // Unlike the first drag, each flick waits only two frames, so the page and the tab
                // that is on are read right after the gesture.
                Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
                Host.Frames(2);
                Console.WriteLine("After a flick to the left: page " + Page() + " (tab on: " + ShellMenu.Pages.Where((page, i) => Toggle(i).isOn).First() + ")");
            }
            // Waits at most three seconds for the glow's Image to be enabled again; the next line
            // prints whichever state it ends in.
            Host.RunUntil(() => Glow() == "shown", 3f);
            Console.WriteLine("Back home, the glow " + Glow());

            // Waits up to ten seconds for the SplashScript object to be gone; the time printed is
            // game time since menuLoaded, to one decimal.
            Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SplashScript>() == null, 10f);
            Console.WriteLine("Splash gone " + (Time.time - menuLoaded).ToString("0.0") + " s after the menu loaded");
            var menu = GameObject.Find("/Canvas/MainMenu");
            Console.WriteLine("Page shows: " + string.Join(" | ", Host.Texts(menu.GetComponent<SimpleSwipeGesture>()._panels[SimpleSwipeGesture._currentIndex].gameObject)));
            Console.WriteLine("Tabs show: " + string.Join(" | ", Host.Texts(GameObject.Find("/Canvas/MainMenu/_bottomSliderUI"))));
            PressKeys(menu);
            foreach (string error in Host.Errors) Console.WriteLine("Error: " + error);
        }

        /// <summary>
        /// Opens the phone popup and the name popup, presses the back key twice, a digit with the
        /// arena open, then S and Space for the home page's test dice.
        /// </summary>
        private static void PressKeys(GameObject menu)
        {
            Host.Tap(GameObject.Find("/Canvas/MainMenu/_scrollRect/_view/_content/Home/PhoneButton").GetComponent<Button>());
            UnityEngine.Object.FindObjectOfType<ABTestManager>()._editProfile.ShowPopup(false, null);
            Host.Frame();
            Console.WriteLine("Popups open: " + PopupUI.OpenPopupCount + ", the top one " + PopupUI.CurrentPopup.name);
            // Each back press is followed by one frame and a print, so the output shows the open
            // count after each of the two presses.
            for (int press = 0; press < 2; press++)
            {
                Host.PressKey(KeyCode.Escape);
                Host.Frame();
                Console.WriteLine("After the back key: " + PopupUI.OpenPopupCount + " open" + (PopupUI.OpenPopupCount > 0 ? ", the top one " + PopupUI.CurrentPopup.name : ""));
            }

            Host.Tap(GameObject.Find("/Canvas/MainMenu/_scrollRect/_view/_content/Home/ArenaButton").GetComponent<Button>());
            var arena = menu.GetComponent<SimpleSwipeGesture>().ArenaObject.GetComponent<ArenaControler>();
            Host.PressKey(KeyCode.Alpha4);
            // The condition is never true, so RunUntil runs frames for the whole second before the
            // bar's height is read.
            Host.RunUntil(() => false, 1f);
            Console.WriteLine("A second after the key 4: the arena bar is " + arena._arenaBar.sizeDelta.y.ToString("0") + " high");

            Transform dice = GameObject.Find("/Canvas/MainMenu/_scrollRect/_view/_content/Home/Dice").transform.GetChild(0);
            Host.PressKey(KeyCode.S);
            Host.RunUntil(() => false, 1f);
            Console.WriteLine("A second after S: the test dice has turned to " + dice.eulerAngles.z.ToString("0") + "°");
            Host.PressKey(KeyCode.Space);
            Host.RunUntil(() => false, 1f);
            Console.WriteLine("A second after Space: it stands at " + dice.eulerAngles.z.ToString("0") + "°");
        }

        /// <summary>
        /// Only the Image component's enabled flag is read, so the Glow object itself may still be
        /// active while this reports culled.
        /// </summary>
        private static string Glow() => GameObject.Find("/Canvas/MainMenu/_scrollRect/_view/_content/Home/Glow").GetComponent<Image>().enabled ? "shown" : "culled";

        /// <summary>
        /// The index is a static field, shared by every SimpleSwipeGesture, so no instance is
        /// needed to name the current page.
        /// </summary>
        private static string Page() => ShellMenu.Pages[SimpleSwipeGesture._currentIndex];

        /// <summary>
        /// Tabs are named after their page plus "Tab", so Toggle(1) looks up
        /// "/Canvas/MainMenu/_bottomSliderUI/" + Pages[1] + "Tab".
        /// </summary>
        private static Toggle Toggle(int page) => GameObject.Find("/Canvas/MainMenu/_bottomSliderUI/" + ShellMenu.Pages[page] + "Tab").GetComponent<Toggle>();
    }
}
