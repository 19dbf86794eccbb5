/*
 * Animates an emoji icon from a start point to an end point, then removes it. Show loads the emoji
 * texture into the RawImage, records the receiver index and starts the movement. The object
 * destroys itself seven seconds after arriving.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// emoji animation that travel to someone else or spawn in your head whenever emoji is sent
/// </summary>
public class InGameEmojiBallon : MonoBehaviour
{
    public ImageLoadingController loading;
    public RawImage EmojiIcon;
    public int reciverIndex;
     
    public void Show(InGameChatMessage message, Vector3 startPos, Vector3 endPos)
    {
        //Set the sprite
        CustomizationTexturesCache.GetEmojiSheetTextures(message.message, loading, EmojiIcon);
        reciverIndex = message.ReceiverIndex;
        StartCoroutine(StartAnimate(startPos, endPos));
    }

    IEnumerator StartAnimate(Vector3 startPos, Vector3 endPos)
    {
        transform.position = startPos;
        IEnumerator MoveOverTime(float speed)
        {
            float t = 0.0f;
            while (t < 1.0f)
            {
                yield return null;
                // At speed 3 the trip takes about a third of a second. Vector3.Lerp clamps t, so
                // the last step lands exactly on endPos.
                t += Time.deltaTime * speed;
                transform.position = Vector3.Lerp(startPos, endPos, t);
            }
        }

        yield return MoveOverTime(3);
        yield return new WaitForSeconds(7);
        Destroy(gameObject);
    }
}
