using UnityEngine;

/// <summary>
/// The help pages of one section of the help system.
/// </summary>
public class HelpPopupUi : MonoBehaviour
{
    private HelpSystemDatabase.HelpSystemSections section;

    public void InitHelpSystem(HelpSystemDatabase.HelpSystemSections section)
    {
        this.section = section;
    }
}
