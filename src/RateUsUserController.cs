using System.Linq;
using UnityEngine;

/// <summary>
/// Whether the player rated the game, and the wins since the last "no", kept on the device. A won
/// game opens the rate-us popup of the game's own canvas (the splash's canvas may still be up) once
/// enough wins have come and the player has not rated.
/// </summary>
public class RateUsUserController : IEzSaver
{
    private const string FileName = "RateUs";
    public const int WinsBeforeAsking = 3;

    private static RateUsUserController instance;
    public static RateUsUserController Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new RateUsUserController();
            }
            return instance;
        }
    }

    public class RateUsData
    {
        public bool rated;
        public int winCounter;
    }

    public void OnGameWon()
    {
        var data = this.ReadFromFile<RateUsData>(FileName);
        data.winCounter++;
        this.WriteToFile(data, FileName);
        if (!data.rated && data.winCounter >= WinsBeforeAsking)
        {
            UnityEngine.SceneManagement.SceneManager.GetActiveScene().GetRootGameObjects().First(g => g.name == "Canvas").GetComponentInChildren<PopupRateUsUi>(true).ShowPopup();
        }
    }

    public void SetRateUsForUser()
    {
        var data = this.ReadFromFile<RateUsData>(FileName);
        data.rated = true;
        this.WriteToFile(data, FileName);
    }

    public void ResetWinCounter()
    {
        var data = this.ReadFromFile<RateUsData>(FileName);
        data.winCounter = 0;
        this.WriteToFile(data, FileName);
    }
}
