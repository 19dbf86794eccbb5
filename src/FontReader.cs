/*
 * Asset that holds one TextMesh Pro font and can be created from the Assets create menu.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu]
public class FontReader : ScriptableObject
{
    public TMP_FontAsset fontAsset;
}
