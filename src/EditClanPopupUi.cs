/*
 * Lets the user edit their clan's details. When the clan controller pushes clan data through
 * OnDataChanged, the popup fills in the name, badge, description and trophy requirement, then
 * reveals the details panel, which OnEnable keeps hidden until that point. The trophy requirement
 * is picked by stepping an index through a fixed table. The badge is picked by opening a badge
 * picker that calls back into ChangeBadgeIcon. Pressing edit runs the input checks in order and
 * shows the first failing message; only when every check passes does it send the edit request, and
 * it closes the popup when that request completes.
 */
using DG.Tweening;
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.U2D;
using UnityEngine.UI;

public class EditClanPopupUi : PopupUI, IView<MyClanEntity>
{
    /// <summary>
    /// Allowed trophy requirements in ascending order. The step buttons move an index through this
    /// table, and the edit request parses the displayed value back into a number.
    /// </summary>
    public static readonly int[] REQUIRED_TROPHY_VALUES = { 0, 100, 200, 500, 1000, 2000, 5000 };

    public TMP_InputField ClanNameInputField;
    public Image ClanBadgeImage;
    public Button ClanBadgeButton;
    public TMP_InputField ClanDescriptionInputField;

    public SpriteAtlas badgesAtlas;
    public LoadingButtonView EditClanButtonLoading;

    public RTLTextMeshPro RequireTrophyText;
    /// <summary>
    /// Index into REQUIRED_TROPHY_VALUES. Both step buttons check bounds before changing it. If the
    /// clan's requirement matches no entry, OnDataChanged leaves it at its earlier value.
    /// </summary>
    private int _requiredTrophySelectedIndex;

    public SelectBadgePopupUi SelectBadgePopup;

    public GameObject DetailsGameobject;

    /// <summary>
    /// Id of the clan being edited. It is taken from the last OnDataChanged and sent with the edit
    /// request.
    /// </summary>
    private ulong _clanId;

    public void Pressed_EditClanButton()
    {
        // The checks stop at the first failure. Each failure shows its message and hides the
        // button's loading state so the button can be pressed again. The name is trimmed for every
        // check, but the description is trimmed only for its validity check, not for the bad-word
        // check.
        if (BadWordsFilterer.isContainBadWords(ClanNameInputField.text.Trim()) ||
            BadWordsFilterer.isContainBadWords(ClanDescriptionInputField.text))
        {
            MessageBox.Show(Localization.Get("Bad_Word_Message"));
            EditClanButtonLoading.HideLoading();
        }
        else if (!ClanInputValidation.IsClanNameValid(ClanNameInputField.text.Trim()))
        {
            MessageBox.Show(Localization.Get("Clan_Name_Not_Valid_Message"));
            EditClanButtonLoading.HideLoading();
        }
        else if (!ClanInputValidation.IsNotContainingPhoneNumber(ClanInputValidation.ConvertNumericChars(ClanNameInputField.text.Trim())))
        {
            MessageBox.Show(Localization.Get("No_PhoneNumber_Message"));
            EditClanButtonLoading.HideLoading();
        }
        else if (!ClanInputValidation.IsClanDescriptionValid(ClanDescriptionInputField.text.Trim()))
        {
            MessageBox.Show(Localization.Get("Clan_Description_Not_Valid_Message"));
            EditClanButtonLoading.HideLoading();
        }
        else
        {
            // The untrimmed name and description are sent. The badge is identified by its sprite
            // name, which ChangeBadgeIcon has stripped of the clone suffix. The trophy value is
            // read back from the label text. Loading is hidden and the popup closed only inside
            // the Done callback.
            UserClanController.Instance.EditClan(_clanId, ClanNameInputField.text, ClanBadgeImage.sprite.name,
                ClanDescriptionInputField.text, int.Parse(RequireTrophyText.text)).Done(resp =>
            {
                EditClanButtonLoading.HideLoading();
                HidePopup();
            });
        }
    }

    public void Pressed_SelectBadgeButton()
    {
        SelectBadgePopup.ShowPopup(ChangeBadgeIcon);
    }

    public void ChangeBadgeIcon(Sprite badge)
    {
        ClanBadgeImage.sprite = badge;
        // Unity names copied objects with a "(Clone)" suffix. Stripping it keeps the sprite name
        // equal to the atlas key that is saved as the badge; for example, "Badge3(Clone)" becomes
        // "Badge3". Note that this renames the sprite object itself.
        if (ClanBadgeImage.sprite.name.EndsWith("(Clone)"))
        {
            ClanBadgeImage.sprite.name = ClanBadgeImage.sprite.name.Substring(0,
                ClanBadgeImage.sprite.name.Length - "(Clone)".Length);
        }
    }

    public void Pressed_MoreTrophyButton()
    {
        // Bounded step: once the index is at the last entry (5000), further presses do nothing.
        if ((_requiredTrophySelectedIndex + 1) < REQUIRED_TROPHY_VALUES.Length)
        {
            _requiredTrophySelectedIndex++;
            UpdateRequireTrophyText();
        }
    }

    public void Pressed_LessTrophyButton()
    {
        if (_requiredTrophySelectedIndex > 0)
        {
            _requiredTrophySelectedIndex--;
            UpdateRequireTrophyText();
        }
    }

    void UpdateRequireTrophyText()
    {
        RequireTrophyText.text = REQUIRED_TROPHY_VALUES[_requiredTrophySelectedIndex].ToString();
    }

    void OnEnable()
    {
        UserClanController.Instance.AddViewListener(this);
        // Details stay hidden until OnDataChanged has filled them with clan data.
        DetailsGameobject.SetActive(false);
    }

    void OnDisable()
    {
        UserClanController.Instance.RemoveViewListener(this);
    }

    public void OnDataChanged(MyClanEntity data)
    {
        _clanId = data.Clan.id;
        ClanNameInputField.text = data.Clan.name;
        ChangeBadgeIcon(badgesAtlas.GetSprite(data.Clan.badge));
        ClanDescriptionInputField.text = data.Clan.description;
        // Linear search for an exact match; for example, a requirement of 500 selects index 3.
        for (int i = 0; i < REQUIRED_TROPHY_VALUES.Length; i++)
        {
            if (REQUIRED_TROPHY_VALUES[i] == data.Clan.require_trophy)
            {
                _requiredTrophySelectedIndex = i;

                break;
            }
        }
        UpdateRequireTrophyText();
        DetailsGameobject.SetActive(true);
    }

    public void OnFailedGetInitData()
    {
        // Without clan data there is nothing to edit, so the popup closes.
        HidePopup();
    }
}
