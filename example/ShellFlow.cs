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
    /// and prints what the player reads on the way and whether the home page's glow is culled.
    /// </summary>
    public static class ShellFlow
    {
        public static void Run()
        {
            SplashScene.ApplyEnvironment();
            Host.LoadScene("Splash");
            Host.RunUntil(() => Host.ActiveScene == "MainMenu", 60f);
            float menuLoaded = Time.time;
            Console.WriteLine("Scene: " + Host.ActiveScene + ", page " + Page());

            Host.Frames(3);
            Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
            Host.RunUntil(() => Toggle(SimpleSwipeGesture._currentIndex).isOn, 5f);
            Console.WriteLine("After a drag to the left: page " + Page() + ", the home page's glow " + Glow());

            Toggle(0).isOn = true;
            Host.RunUntil(() => Toggle(0).isOn && SimpleSwipeGesture._currentIndex == 0, 5f);
            Console.WriteLine("After a tap on the " + ShellMenu.Pages[0] + " tab: page " + Page());

            for (int flick = 0; flick < 2; flick++)
            {
                Host.Drag(new Vector2(800, 900), new Vector2(300, 900), 0.1f);
                Host.Frames(2);
                Console.WriteLine("After a flick to the left: page " + Page() + " (tab on: " + ShellMenu.Pages.Where((page, i) => Toggle(i).isOn).First() + ")");
            }
            Host.RunUntil(() => Glow() == "shown", 3f);
            Console.WriteLine("Back home, the glow " + Glow());

            Host.RunUntil(() => UnityEngine.Object.FindObjectOfType<SplashScript>() == null, 10f);
            Console.WriteLine("Splash gone " + (Time.time - menuLoaded).ToString("0.0") + " s after the menu loaded");
            var menu = GameObject.Find("/Canvas/MainMenu");
            Console.WriteLine("Page shows: " + string.Join(" | ", Host.Texts(menu.GetComponent<SimpleSwipeGesture>()._panels[SimpleSwipeGesture._currentIndex].gameObject)));
            Console.WriteLine("Tabs show: " + string.Join(" | ", Host.Texts(GameObject.Find("/Canvas/MainMenu/_bottomSliderUI"))));
            foreach (string error in Host.Errors) Console.WriteLine("Error: " + error);
        }

        private static string Glow() => GameObject.Find("/Canvas/MainMenu/_scrollRect/_view/_content/Home/Glow").GetComponent<Image>().enabled ? "shown" : "culled";

        private static string Page() => ShellMenu.Pages[SimpleSwipeGesture._currentIndex];

        private static Toggle Toggle(int page) => GameObject.Find("/Canvas/MainMenu/_bottomSliderUI/" + ShellMenu.Pages[page] + "Tab").GetComponent<Toggle>();
    }
}
