/*
 * Shows the light sprite whose position matches the given color in Board.Colors6Players on the
 * attached Image; an unlisted color uses the first sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngamePlayerLightsColorController : MonoBehaviour
{
    public Sprite[] InGameLightSprites;

    Sprite ChooseColorIconFromColor(Color color)
    {
        int index = 0;
        for (int i = 0; i < Board.Colors6Players.Length; i++)
        {
            if (color == Board.Colors6Players[i])
            {
                index = i; 
                break;
            }
        }

        return InGameLightSprites[index];
    }

    public void SetData(Color color)
    {
        GetComponent<Image>().sprite = ChooseColorIconFromColor(color);
    }
}
