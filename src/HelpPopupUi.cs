using System.Linq;
using RTLTMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The help pages of one section of the HelpSystemDatabase, one row per page name; the page images
/// are art. The close button removes the popup.
/// </summary>
public class HelpPopupUi : MonoBehaviour
{
    public Transform PagesParent;
    public Button CloseButton;

    private void Awake()
    {
        CloseButton.onClick.AddListener(() => Destroy(gameObject));
    }

    public void InitHelpSystem(HelpSystemDatabase.HelpSystemSections section)
    {
        HelpSystemData data = Resources.Load<HelpSystemDatabase>("ClientOnly/HelpSystemDatabase").HelpSystemData.First(d => d.HelpSystemSection == section);
        foreach (string pageName in data.PageNames)
        {
            var page = new GameObject(pageName).AddComponent<RTLTextMeshPro>();
            page.transform.SetParent(PagesParent, false);
            page.text = pageName;
        }
    }
}
