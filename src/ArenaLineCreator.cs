/*
 * On start, creates one line from the prefab, moves it into LinesContainer and sets its x position
 * to 0, its width to 0 and its height to 3.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ArenaLineCreator : MonoBehaviour
{
    public GameObject linePrefab;
    public Transform LinesContainer;
    private RectTransform lineTransform;

    void Start()
    {
        lineTransform = Instantiate(linePrefab, transform).GetComponent<RectTransform>();
        lineTransform.SetParent(LinesContainer);
        lineTransform.anchoredPosition = new Vector2(0, lineTransform.anchoredPosition.y);
        lineTransform.sizeDelta = new Vector2(0, 3);
    }
}
