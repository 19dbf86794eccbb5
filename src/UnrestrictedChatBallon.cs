/*
 * Shows one chat message as a balloon at a given world position and destroys the balloon's
 * GameObject eight seconds after Show is called.
 */
using System.Collections;
using RTLTMPro;
using TMPro;
using UnityEngine;

public class UnrestrictedChatBallon : MonoBehaviour
{
    public RTLTextMeshPro message;

    public void Show(InGameUnrestrictedChatMessage message, Vector3 position) {
        this.message.text = message.message;
        transform.position = position;
        StartCoroutine(StartAnimate());
    }

    IEnumerator StartAnimate() {
        yield return new WaitForSeconds(8f);
        Destroy(gameObject);
    }
}
