/*
 * A player entry in search results: it loads the profile icon right away, then after a delay
 * reveals the icon, writes the name and plays the icon's Animation, so several rows can appear one
 * after another.
 */
using ZenvoTor.UnityUI.UITweene;
using RTLTMPro;
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class PlayerSearchRecordUi : MonoBehaviour
{
    public RTLTextMeshPro UserName;
    public ProfileIconUi UserProfile;

    public UserProfileBasic user { get; private set; }

    public void SetData(UserProfileBasic user, Color color, float delay)
    {
        this.user = user;
        UserProfile.SetData(user.ring, user.symbol, color, null);
        // Coroutines cannot start on an inactive object, so an inactive row only gets its icon
        // data and no reveal; the name text is not set in that case.
        if (!isActiveAndEnabled)
            return;

        StartCoroutine(StartAnimating(delay));
    }

    IEnumerator StartAnimating(float delay)
    {
        // The delay is in seconds of scaled game time, as WaitForSeconds uses.
        yield return new WaitForSeconds(delay);
        UserProfile.gameObject.SetActive(true);
        UserName.text = user.name;
        UserProfile.GetComponent<Animation>().Play();
    }
}
