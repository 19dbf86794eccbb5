/*
 * Animates a gift icon from a start point to an end point, then removes it. Show loads the item
 * texture into the RawImage, records the receiver index and starts the movement. The object
 * destroys itself sixty seconds after arriving.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// gift animation that travel to someone else or spawn in your head whenever gift is sent
/// </summary>
public class InGameGiftBallon : MonoBehaviour
{
    public ImageLoadingController loading;
    public RawImage GiftIcon;
    public int reciverIndex;
     
    public void Show(InGameChatMessage message, Vector3 startPos, Vector3 endPos)
    {
        //Set the sprite
        CustomizationTexturesCache.GetCustomItemTexture(message.message, loading, GiftIcon);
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
        yield return new WaitForSeconds(60);
        Destroy(gameObject);
    }
}
