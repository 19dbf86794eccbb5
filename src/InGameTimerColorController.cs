/*
 * Picks the plain or circular timer sprite whose position matches the player's color in
 * Board.Colors6Players and shows it on the attached Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class InGameTimerColorController : MonoBehaviour
{
    public Sprite[] InGameTimerSprites;
    public Sprite[] InGameCircleTimerSprites;
    public bool IsCircle;

    Sprite ChooseColorIconFromColor(Color color)
    {
        // Colors must match exactly, and an unlisted color falls back to index 0. Both sprite
        // arrays follow the palette order.
        int index = 0;
        for (int i = 0; i < Board.Colors6Players.Length; i++)
        {
            if (color == Board.Colors6Players[i])
            {
                index = i;
                break;
            }
        }

        if (!IsCircle)
            return InGameTimerSprites[index];
        else
            return InGameCircleTimerSprites[index];
    }

    public void SetData(Color color)
    {
        GetComponent<Image>().sprite = ChooseColorIconFromColor(color);
    }
}
