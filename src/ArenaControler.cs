/*
 * Runs an arena screen. When enabled, it plays five item animations one after another, each after
 * a delay. Every frame it shows only the arena items whose screen position falls inside the aria
 * rect. It also eases two vertical bars toward heights set from keys pressed that frame. TestInput
 * turns digit keys into the main bar fraction and some letter keys into the dark bar fraction, and
 * Update lerps both bar sizes toward those targets. DisableArena hides the screen and starts the
 * bottom slider's up animation.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArenaControler : MonoBehaviour
{
    /// <summary>
    /// Height of a bar at fraction 1; bar heights are this times a fraction, so 0.5 targets
    /// 2066.25.
    /// </summary>
    private const float ArenaBarHeight = 4132.5f;

    public RectTransform _arenaBar;
    public RectTransform _arenaDarkBar;
    public Image _arenaBarTop;

    public float _barSpeed;
    private float barPersentage = 0f;
    private float darkBarPersentage = 0f;

    public GameObject _mainMenu;
    public BottomSliderUI _bottomSliderUI;

    public Animation[] itemsAnimation;
    public GameObject[] arenaItems;
    public RectTransform aria;

    public float AnimationPlayDelay = 0.5f;

    private void OnEnable()
    {
        StartCoroutine(PlayAnimations());
    }

    IEnumerator PlayAnimations()
    {
        // Indexes 0 to 4, so itemsAnimation must hold at least five entries; with a delay of 0.5,
        // the fifth starts about 2.5 seconds after enable.
        for (int i = 0; i < 5; i++)
        {
            yield return new WaitForSeconds(AnimationPlayDelay);
            itemsAnimation[i].Play();
            itemsAnimation[i].playAutomatically = true;
        }
    }

    private void OnDisable()
    {
        // Clears the same five flags that PlayAnimations sets.
        for (int i = 0; i < 5; i++)
        {
            itemsAnimation[i].playAutomatically = false;
        }
    }

    private void Update()
    {
        TestInput();

        foreach (var item in arenaItems)
        {
            Vector3 playerScreenPosition = Camera.main.WorldToScreenPoint(item.transform.position);
            bool isInside = RectTransformUtility.RectangleContainsScreenPoint(aria, playerScreenPosition, Camera.main);
            item.SetActive(isInside);
        }

        // The exact compare can match because key 9 gives (9 + 1) / 10f, which is exactly 1, so
        // the top image fills only at full height.
        if (barPersentage == 1)
        {
            _arenaBarTop.fillAmount = Mathf.Lerp(_arenaBarTop.fillAmount, 1, Time.deltaTime * _barSpeed);
        }
        else
        {
            _arenaBarTop.fillAmount = 0;
        }

        // The factor deltaTime * speed moves the size part of the remaining distance each frame,
        // so it eases toward the target; Vector2.Lerp clamps the factor at 1, and the x component
        // is always driven to 0.
        _arenaBar.sizeDelta = Vector2.Lerp(_arenaBar.sizeDelta, new Vector2(0, ArenaBarHeight * barPersentage), Time.deltaTime * _barSpeed);
        _arenaDarkBar.sizeDelta = Vector2.Lerp(_arenaDarkBar.sizeDelta, new Vector2(0, ArenaBarHeight * darkBarPersentage), Time.deltaTime * _barSpeed);
    }

    private void TestInput()
    {
        // Holds the characters typed this frame and is empty on most frames, which leaves result
        // at -1.
        string input = Input.inputString;
        int result = -1;
        
        if (!string.IsNullOrEmpty(input))
        {
            if (!int.TryParse(input, out result))
            {
                result = -1;
            }
        }

        print(result);
        if (result > -1)
        {
            // Maps digit 0 to 0.1 and digit 9 to 1.0; a multi-character number such as "12" parses
            // as 12 and gives 1.3.
            barPersentage = (result +1) / 10f;
        }

        // Only a single matching letter changes the dark bar, in steps of 0.1 from z (0) to h (1);
        // any other string leaves it as it was.
        switch (input)
        {
            case "z":
                darkBarPersentage = 0f;
                break;
            case "q":
                darkBarPersentage = 0.1f;
                break;
            case "w":
                darkBarPersentage = 0.2f;
                break;
            case "e":
                darkBarPersentage = 0.3f;
                break;
            case "r":
                darkBarPersentage = 0.4f;
                break;
            case "t":
                darkBarPersentage = 0.5f;
                break;
            case "a":
                darkBarPersentage = 0.6f;
                break;
            case "s":
                darkBarPersentage = 0.7f;
                break;
            case "d":
                darkBarPersentage = 0.8f;
                break;
            case "f":
                darkBarPersentage = 0.9f;
                break;
            case "h":
                darkBarPersentage = 1f;
                break;
        }
    }

    public void DisableArena()
    {
        gameObject.SetActive(false);
        _bottomSliderUI.PlayAnimationUp();
    }
}
