/*
 * Drives the lobby overlay shown while players are gathered. The client and the other players go
 * into PlayerSearchRecordUi slots, and a localized message shows a countdown whose length comes
 * from the server config. Show turns on the overlay's first two children and switches between the
 * searching and loading views. When the config request completes, Show starts Counter, or returns
 * to the MainMenu scene if this component has already been destroyed. Hide stops the countdown,
 * hides the message and turns the overlay off after a delay. SetInitialUser should run before
 * SetUsers, since SetUsers skips the id it stores.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LobbyManager : MonoBehaviour
{
    private static LobbyManager instance;

    /// <summary>
    /// Found by its path in the scene hierarchy the first time it is read, then cached.
    /// </summary>
    public static LobbyManager Instance {
        get {
            if (instance == null) {
                instance = GameObject.Find("/Canvas/Lobby").GetComponent<LobbyManager>();
            }

            return instance;
        }
    }

    public RTLTextMeshPro MessageText;

    private Coroutine CounterCoroutine;
    private int counter = 0;

    private ulong _clientId;

    public GameObject TopObject;
    public GameObject LoadingObject;
    public GameObject SearchingObject;
    
    public PlayerSearchRecordUi[] Players;
    
    private bool _isUndoneGame;

    public void SetInitialUser(UserProfileBasic user, Color color) {
        Players[0].gameObject.SetActive(true);
        Players[0].SetData(user,color,0.1f);
        _clientId = Players[0].user.id;
    }

    public void SetUsers(UserProfileBasic[] users) {
        int index = 1;
        for (int i = 0; i < users.Length; i++) {
            // The client already sits in slot 0, so other users fill slots from 1 upward in order.
            // Each user's colour comes from the on-screen element at that user's own position i,
            // not at the slot index.
            if (users[i].id!= _clientId) {
                Color color = Visualiser.instance.UsersUiElements[i].PlayerOnlineIcon.Center.color;
                Players[index].gameObject.SetActive(true);
                Players[index].SetData(users[i],color,i*0.1f);
                index++;
            }
        }
    }
    
    public void Show(bool isUndoneGame, string localizationKey) {
        _isUndoneGame = isUndoneGame;
        
        // Formatting with an empty string shows the message with no number until the countdown
        // starts.
        MessageText.text = string.Format(Localization.Get(localizationKey), string.Empty);

        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(true);
        TopObject.SetActive(!isUndoneGame);
        LoadingObject.SetActive(isUndoneGame);
        SearchingObject.SetActive(!isUndoneGame);

        new ServerConfigRequest().SendRequest().Done((resp) => {
            // Unity's overloaded == is true for a destroyed object, so this catches a response
            // that arrives after the lobby was torn down.
            if (this == null) {
                Debug.LogError("Lobby Manager is not available");
                if (SceneManager.GetActiveScene().name != "MainMenu") {
                    var dataCarrier = new DataCarrier();
                    dataCarrier.LoadScene("MainMenu");
                }
            }
            else {
                if (resp.Successful)
                {
                    CounterCoroutine = StartCoroutine(Counter(localizationKey, resp.data.lobbyWaitTime));
                }
                else {
                    // A failed request falls back to a count of 40.
                    CounterCoroutine = StartCoroutine(Counter(localizationKey, 40));
                }
            }
        });
    }
    
    public void Hide() {
        if (CounterCoroutine!=null) {
            StopCoroutine(CounterCoroutine);
        }
        MessageText.gameObject.SetActive(false);

        // An unfinished game turns the overlay off without a wait; otherwise it stays up for one
        // more second.
        StartCoroutine(WaitBeforeTurningOff(_isUndoneGame ? 0 : 1));
    }
    
    private IEnumerator WaitBeforeTurningOff(float delay) {
        yield return new WaitForSeconds(delay);
        
        transform.GetChild(0).gameObject.SetActive(false);
        transform.GetChild(1).gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Waits 5 seconds, then counts down to 0 inclusive, one number per second. A count of 40
    /// therefore shows 41 numbers before the number is blanked.
    /// </summary>
    private IEnumerator Counter(string localizationKey, int counter = 40) {
        yield return new WaitForSeconds(5f);
        while (counter >= 0) {
            MessageText.text = string.Format(Localization.Get(localizationKey), counter);
            counter--;

            yield return new WaitForSeconds(1f);
        }

        MessageText.text = string.Format(Localization.Get(localizationKey), string.Empty);
    }
}
