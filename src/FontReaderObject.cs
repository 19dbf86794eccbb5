/*
 * On wake, loads the FontReader asset at ClientOnly/FontReader from Resources and applies its font
 * to the sibling RTLTextMeshPro, with PreserveNumbers on and line texture mapping.
 */
using RTLTMPro;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent, RequireComponent(typeof(RTLTextMeshPro))]
public class FontReaderObject : MonoBehaviour
{
    /// <summary>
    /// ContextMenu lets the same setup be run from the Inspector.
    /// </summary>
    [ContextMenu("Run")]
    void Awake()
    {
        var fr = Resources.Load<FontReader>("ClientOnly/FontReader");
        var rtlMT = GetComponent<RTLTextMeshPro>();
        rtlMT.font = fr.fontAsset;
        rtlMT.PreserveNumbers = true;
        rtlMT.horizontalMapping = TextureMappingOptions.Line;
    }
}
