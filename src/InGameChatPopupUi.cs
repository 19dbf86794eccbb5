/*
 * Builds the chat popup for one receiver from three lists: sentences, gifts and emojis. A pick in
 * any list becomes an InGameChatMessage passed to the send callback given to ShowPopup. ShowPopup
 * only stores the receiver and callback. The lists are built when InGameChatController calls
 * OnDataChanged while the popup is enabled, after shop items and the most used sentences arrive.
 * Each rebuild clears the old cells first. Items without shop data are logged and left out, and
 * paid items the player lacks appear locked or under an overlay.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// the chat popup when you pressed the chat bubble in the top of your head 
/// </summary>
public class InGameChatPopupUi : PopupUI, IView<InGameChatViewBag>
{
    public RTLTextMeshPro TitleText;
    public RTLTextMeshPro UserCoinValue;
    public RectTransform ExtraButton;
    
    public GameObject SentenceCategoryContentPrefab;
    public GameObject SentenceCategoryTitlePrefab;
    public GameObject SentenceCellPrefab;
    public Transform SentenceCategoryContentTransform;
    public Transform SentenceCategoryOverlayTransform;
    public GameObject SentenceCategoryOverlayPrefab;
    public ScrollRect SentenceScrollRect;
    
    public Transform EmojisContentTransform;
    public GameObject EmojiPrefab;
    
    public Button SendGiftButton;
    public Button SendToAllGiftButton;
    public Transform GiftsContentTransform;
    public GameObject GiftPrefab;
    public ToggleGroup GiftToggleGroup;
    
    public CanvasGroup sentenceCanvasGroup;
    public InGameChatExtraPopupUi inGameChatExtraPopup;

    string _reciverChats;
    int _reciverIndex;
    ulong _reciverId;
    string _reciverName;
    
    /// <summary>
    /// Every send goes through this callback. Sending is refused with an error tooltip while it or
    /// _inGameChatSource is null.
    /// </summary>
    System.Action<InGameChatMessage> _sendMessageFunc;
    InGameChat _inGameChatSource;
    ChatDatabase chatDataBase;
    /// <summary>
    /// Holds the store id of the gift whose toggle was last switched on. It is cleared after each
    /// send.
    /// </summary>
    string _selectedGift;

    /// <summary>
    /// Normalized vertical scroll position restored after each sentence rebuild. OnEnable sets it
    /// to 1, the top, and a category overlay's callback updates it.
    /// </summary>
    float _lastSentencesScrollPosition;
    InGameChatViewBag _data;
    
    /// <summary>
    /// These lists are built from the first shop data seen and reused by every later rebuild, so
    /// later shop changes do not reorder or extend them.
    /// </summary>
    List<ShopItem> sortedGiftDatabase;
    List<ShopItem> sortedEmojiDatabase;

    void Awake()
    {
        // Awake does not run on an inactive object until it is activated, which is why ShowPopup
        // loads the database again if it is still null.
        chatDataBase = Resources.Load<ChatDatabase>("Common/ChatDatabase");
    }

    public void ShowPopup(string reciverName, int reciverIndex, ulong reciverId, string reciverChats, InGameChat inGameChatSource, System.Action<InGameChatMessage> sendMessageFunc)
    {
        _reciverChats = reciverChats;
        _reciverIndex = reciverIndex;
        _reciverId = reciverId;
        _reciverName = reciverName;
        
        if (chatDataBase == null)
        {
            chatDataBase = Resources.Load<ChatDatabase>("Common/ChatDatabase");
        }

        TitleText.text = string.Format(Localization.Get("Send_Chat_Item_Message"), reciverName);
        _sendMessageFunc = sendMessageFunc;
        _inGameChatSource = inGameChatSource;
        ShowPopup();
    }

    /// <summary>
    /// Lays out a most-used section, then one title and one block of cells per category in the chat
    /// database. The canvas group stays transparent until ScrollWithDelay restores the scroll
    /// position, hiding the rebuild.
    /// </summary>
    void SetSentences(PaymentListData ownedItemsList, ShopItem[] shopItems, List<KeyValuePair<string,int>> mostUserdSentences)
    {
        sentenceCanvasGroup.alpha = 0f;
        CleanTheContent(SentenceCategoryOverlayTransform);
        CleanTheContent(SentenceCategoryContentTransform);
        
        // The most-used section appears only when at least one entry came back. Only the keys are
        // used, in the order received.
        if (mostUserdSentences.Count() > 0)
        {
            //title for content
            var mostUsedTitle = Instantiate(SentenceCategoryTitlePrefab, SentenceCategoryContentTransform);
            mostUsedTitle.GetComponentInChildren<RTLTextMeshPro>().text = Localization.Get("Chat_Category_Most_Used");
            //Creates the gameobject for content of sentences of each sentence category
            List<string> mostUsedSentences=new List<string>();
            foreach (KeyValuePair<string,int> pair in mostUserdSentences)
            {
                mostUsedSentences.Add(pair.Key);
            }
            var mostUsedContent = Instantiate(SentenceCategoryContentPrefab, SentenceCategoryContentTransform);
            for (int i = 0; i < mostUsedSentences.Count; i++)
            {
                bool itemExitsInChatDatabase = false;
                // A most-used sentence gets a cell only if some category still holds exactly that
                // text. Otherwise it is logged and skipped.
                for (int j = 0; j < chatDataBase.sentencesDatabase.Length; j++)
                {
                    if (chatDataBase.sentencesDatabase[j].Sentences.FirstOrDefault(q=> q.SentenceText == mostUsedSentences[i]) != null)
                    {
                        itemExitsInChatDatabase = true;
                    }
                }

                if (!itemExitsInChatDatabase)
                {
                    Debug.LogError("ITEM IS NOT BEING USED ANYMORE " + mostUsedSentences[i]);
                }
                else
                {
                    var sentenceCell = Instantiate(SentenceCellPrefab, mostUsedContent.transform);
                    var sentence = mostUsedSentences[i];
                    // Cells show the localized text, but clicking sends and records the raw
                    // sentence key through MostUsedSentencesController.
                    sentenceCell.GetComponentInChildren<RTLTextMeshPro>().text = Localization.Get(sentence);
                    sentenceCell.GetComponentInChildren<Button>().onClick.AddListener(() =>
                    {
                        //invoke callback and close the chatPopup
                        OnChatItemClicked(InGameChatMessage.MessageType.Text, sentence);
                        MostUsedSentencesController.Instance.SetSentence(sentence);
                    });
                }


            }

           
        }
        
        
        //Creates the gameObject for title of each category
        for (int i = 0; i < chatDataBase.sentencesDatabase.Length; i++)
        {
            var categoryString = chatDataBase.sentencesDatabase[i].Category;

            bool isBeingUsed = false;
            // A category is matched to a shop item by store id. Without a match the whole category
            // is left out, title included.
            var shopItem = shopItems.FirstOrDefault(q => q.storeid == categoryString);
            if (shopItem == null)
            {
                Debug.LogError("ITEM IS NOT IN SHOP ITEM DATABASE " + categoryString);
                continue;
            }
            else
            {
                // A category is free when its discounted price is zero or below. For example, 0
                // skips the overlay, while 20 runs the ownership check below.
                isBeingUsed = shopItem.priceafterdiscount <= 0;
            }

            //title for content
            var titleItem = Instantiate(SentenceCategoryTitlePrefab, SentenceCategoryContentTransform);
            titleItem.GetComponentInChildren<RTLTextMeshPro>().text = Localization.Get(categoryString);

            
            //Creates the gameobject for content of sentences of each sentence category
            var contentCategoryObj = Instantiate(SentenceCategoryContentPrefab, SentenceCategoryContentTransform);

            // Sentence cells are created even for locked categories; the lock is an overlay placed
            // on top.
            for (int j = 0; j < chatDataBase.sentencesDatabase[i].Sentences.Length; j++)
            {
                var sentenceCell = Instantiate(SentenceCellPrefab, contentCategoryObj.transform);

                var sentence = chatDataBase.sentencesDatabase[i].Sentences[j];
                sentenceCell.GetComponentInChildren<RTLTextMeshPro>().text = Localization.Get(sentence.SentenceText);
                
                sentenceCell.GetComponentInChildren<Button>().onClick.AddListener(() =>
                {
                    //invoke callback and close the chatPopup
                    OnChatItemClicked( InGameChatMessage.MessageType.Text, sentence.SentenceText);
                    MostUsedSentencesController.Instance.SetSentence(sentence.SentenceText);
                });
            }

            if (!isBeingUsed)
            {
                // A null owned list adds no overlay, so paid categories stay clickable.
                if (ownedItemsList != null)
                {
                    if (ownedItemsList.bankItems.FirstOrDefault(q => q.item_store_id == categoryString) == null)
                    {
                        //the item is on sale and user has no bank record for that
                        var catOverlay = Instantiate(SentenceCategoryOverlayPrefab, SentenceCategoryOverlayTransform).GetComponent<SentenceGategoryOverlay>();
                        // The overlay lives in its own container and is told which content block
                        // it covers and which parent holds the content.
                        catOverlay.TargetRectTrans = contentCategoryObj.GetComponent<RectTransform>();
                        catOverlay.TargetSentenceContentTransform = SentenceCategoryContentTransform;
                        catOverlay.SetData(shopItem, () =>
                        {
                            // Saves the scroll position, clamped to 0..1, so the next rebuild
                            // returns to this spot.
                            _lastSentencesScrollPosition = Mathf.Clamp01(SentenceScrollRect.verticalNormalizedPosition);
                        });
                    }
                }
            }
        }
        // Started after all cells exist; each rebuild starts its own delayed restore.
        StartCoroutine(ScrollWithDelay());
    }

    IEnumerator ScrollWithDelay()
    {
        // After half a second the saved position is applied and the list becomes visible; until
        // then alpha 0 hides it.
        yield return new WaitForSeconds(0.5f);
        SentenceScrollRect.verticalNormalizedPosition = _lastSentencesScrollPosition;
        sentenceCanvasGroup.alpha = 1f;
    }
    
    void SetGifts(ShopItem[] shopItems)
    {
        //clean the contents
        CleanTheContent(GiftsContentTransform);

        // The first call filters the gift database down to items that have shop data. It then
        // sorts them by the shop sort field, breaking ties by discounted price.
        if (sortedGiftDatabase == null)
        {
            //extract the items which we have their shop data 
            sortedGiftDatabase = new List<ShopItem>();
            for (int i = 0; i < chatDataBase.giftsDatabase.Gift.Length; i++)
            {
                var giftString = chatDataBase.giftsDatabase.Gift[i].Name;
                var shopItem = shopItems.FirstOrDefault(q => q.storeid == giftString);
                if (shopItem == null)
                {
                    Debug.LogError("ITEM IS NOT IN SHOP ITEM DATABASE " + giftString);
                }
                else
                {
                    sortedGiftDatabase.Add(shopItem);
                }
            }

            //sort based on sort field and price
            sortedGiftDatabase = sortedGiftDatabase.OrderBy(q => q.sort).ThenBy(q => q.priceafterdiscount).ToList();
        }
        
        for (int i = 0; i < sortedGiftDatabase.Count; i++)
        {
            var gift = sortedGiftDatabase[i];
            var giftValue = gift.priceafterdiscount;
            //spawn and set the cells in chat popup
            var giftCell = Instantiate(GiftPrefab, GiftsContentTransform);
            var giftRecordUi = giftCell.GetComponent<GiftRecordUi>();
            var giftToggle = giftCell.GetComponent<Toggle>();
            
            //group the toggles in gift prefab together
            giftToggle.group = GiftToggleGroup;
            
            // Switching a toggle off does nothing here. Only the newly selected gift updates the
            // selection and both send buttons.
            giftToggle.onValueChanged.AddListener(value =>
            {
                if (value)
                {
                    _selectedGift = gift.storeid;
                    // Sending to everyone needs the price times the player count: a 50-coin gift
                    // with 4 players needs 200 coins, while one receiver needs 50. Both checks
                    // read the latest _data, not the data from build time.
                    SendToAllGiftButton.interactable = _data.user.Value.coin >= giftValue * Visualiser.instance.NumberOfPlayers;
                    SendGiftButton.interactable = _data.user.Value.coin >= giftValue;
                }
            });
            giftRecordUi.SetData(giftValue.ToString(), gift.storeid);
        }
    }
    
    void SetEmojis(PaymentListData ownedItemsList, ShopItem[] shopItems)
    {
        //clean the contents
        CleanTheContent(EmojisContentTransform);
        
        // Cached on first use just like the gift list, with the same filter and the same sort.
        if (sortedEmojiDatabase == null)
        {
            //extract the items which we have their shop data 
            sortedEmojiDatabase = new List<ShopItem>();
            for (int i = 0; i < chatDataBase.emojisDatabase.Emojis.Length; i++)
            {
                var emoji = chatDataBase.emojisDatabase.Emojis[i].Name;
                var shopItem = shopItems.FirstOrDefault(q => q.storeid == emoji);
                if (shopItem == null)
                {
                    Debug.LogError("ITEM IS NOT IN SHOP ITEM DATABASE " + emoji);
                }
                else
                {
                    sortedEmojiDatabase.Add(shopItem);
                }
            }
            
            //sort based on sort field and price
            sortedEmojiDatabase = sortedEmojiDatabase.OrderBy(q => q.sort).ThenBy(q => q.priceafterdiscount).ToList();
        }

        for (int i = 0; i < sortedEmojiDatabase.Count; i++)
        {
            var emoji = sortedEmojiDatabase[i];
            //because emojis which are in shopitem database and is free, the priceafterdiscount value will be 0
            bool emojiIsFree = emoji.priceafterdiscount <= 0 ;
            //or if user has level higher than item, that means it is unlocked bcz of user level
            bool isUnlockedByPlayerLevel = emoji.currency == ShopItem.CurrencyType.Level && _data.user.Value.Level >= emoji.price;
            
            //spawn and set the cells in chat popup
            var emojiObj = Instantiate(EmojiPrefab, EmojisContentTransform);
            // An emoji is locked only when it is paid, its level is not reached, an owned list
            // exists, and it has no bank record. For example, a level-priced emoji with price 10
            // is usable from level 10 up.
            if (!emojiIsFree)
            {
                if (!isUnlockedByPlayerLevel)
                {
                    if (ownedItemsList != null)
                    {
                        if (ownedItemsList.bankItems.FirstOrDefault(q => q.item_store_id == emoji.storeid) == null)
                        {
                            //emoji is not free, not locked in player level and the player does not own that item
                            emojiObj.GetComponent<EmojiRecordUi>().SetData(false, emoji);
                            // Locked emojis get no click listener, so they cannot be sent.
                            continue;
                        }
                    }
                }
            }
            
            emojiObj.GetComponent<EmojiRecordUi>().SetData(true, emoji);
            emojiObj.GetComponent<Button>().onClick.AddListener(() =>
            {
                OnChatItemClicked( InGameChatMessage.MessageType.Emoji, emoji.storeid);
            });
        }

    }
    
    public void Pressed_SendGift()
    {
        // Sends to this popup's receiver through OnChatItemClicked, which also hides the popup.
        if (!string.IsNullOrEmpty(_selectedGift))
        {
            //invoke callback and close the chatPopup
            OnChatItemClicked(InGameChatMessage.MessageType.Gift, _selectedGift);
            _selectedGift = null;
        }
        else
        {
            MessageBox.ShowTooltip(Localization.Get("Select_A_Gift"), null, 1.5f);
        }
    }
    public void Pressed_SendToAllGift()
    {
        if (!string.IsNullOrEmpty(_selectedGift))
        {
            // Works like Pressed_SendGift, but the message carries receiver index -1 instead of
            // the chosen player's index.
            HidePopup();
            
            if (_sendMessageFunc != null && _inGameChatSource != null)
            {
                _sendMessageFunc.Invoke(new InGameChatMessage
                {
                    type = InGameChatMessage.MessageType.Gift,
                    message = _selectedGift,
                    ReceiverIndex = -1
                });
            }
            else
            {
                MessageBox.ShowTooltip(Localization.Get("Error_TryAgain"));
            }

            _selectedGift = null;
        }
        else
        {
            MessageBox.ShowTooltip(Localization.Get("Select_A_Gift"), null, 1.5f);
        }
    }

    /// <summary>
    /// Hides the popup before sending, so the popup closes even when the send fails and shows a
    /// tooltip instead.
    /// </summary>
    public void OnChatItemClicked(InGameChatMessage.MessageType messageType, string text)
    {
        HidePopup();
        if (_sendMessageFunc != null && _inGameChatSource != null)
        {
            _sendMessageFunc.Invoke(new InGameChatMessage
            {
                type = messageType,
                message = text,
                ReceiverIndex = _reciverIndex
            });
        }
        else
        {
            MessageBox.ShowTooltip(Localization.Get("Error_TryAgain"));
        }
    }

    /// <summary>
    /// Unity's Destroy takes effect at the end of the frame, so the old children still exist while
    /// the new ones are added in the same frame.
    /// </summary>
    void CleanTheContent(Transform transform)
    {
        foreach (var content in transform)
        {
            Destroy(((Transform)content).gameObject);
        }
    }
    
    void OnEnable()
    {
        // Each time the popup opens, the sentence list starts scrolled to the top.
        _lastSentencesScrollPosition = 1;
        InGameChatController.Instance.AddViewListener(this);
    }
    void OnDisable()
    {
        InGameChatController.Instance.RemoveViewListener(this);
    }
    
    

    public void Pressed_ExtraButton()
    {
        // Opens the extra popup at the extra button for the same receiver this popup was shown
        // for.
        inGameChatExtraPopup.ShowPopup(ExtraButton, _reciverId, _reciverName, _reciverChats);
    }

    public void OnFailedGetInitData()
    {
        Debug.LogError("Fail to load ingamechat data");
    }

    public void OnDataChanged(InGameChatViewBag data)
    {
        _data = data;
        UserCoinValue.text = data.user.Value.coin.ToString();
        //hide report button if its your chatpopup
        ExtraButton.gameObject.SetActive(_reciverId != data.user.Value.id);
        
        ShopItemsDataManager.Instance.GetData(shopItems =>
        {
            // Shop items are fetched first, then the most used sentences with 10 passed as the
            // limit. Both arrive through callbacks.
            MostUsedSentencesController.Instance.GetMostUsedSentences(10, (result) =>
            {
                // Unity's == treats a destroyed object as null, so a late callback stops here
                // instead of rebuilding destroyed UI.
                if (this == null)
                {
                    HidePopup();
                    return;
                }
                // All three lists are rebuilt from the data captured by this call.
                SetSentences(data.ownedItemList.Value, shopItems, result);
                SetGifts(shopItems);
                SetEmojis(data.ownedItemList.Value, shopItems);
            });
        });
    }
}
