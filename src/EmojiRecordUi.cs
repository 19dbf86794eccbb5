using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An emoji of the chat popup, with a lock while the user may not send it.
/// </summary>
public class EmojiRecordUi : MonoBehaviour
{
    public RawImage Icon;
    public ImageLoadingController loading;
    public GameObject LockIcon;

    public void SetData(bool unlocked, ShopItem shopItem)
    {
        LockIcon.SetActive(!unlocked);
        CustomizationTexturesCache.GetEmojiSheetTextures(shopItem.storeid, loading, Icon);
    }
}
