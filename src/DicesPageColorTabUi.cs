/*
 * Shows two rows of colour toggles and reports the player's picks to CustomizationManager. The
 * indices passed in must be valid positions in Colors4 and Colors6. InitColors sets toggles
 * without reporting back, while UpdateSelected and user clicks do report.
 */
using System;
using UnityEngine;

public class DicesPageColorTabUi : MonoBehaviour
{
    public CustomizationManager CustomizationManager;
    public UnityEngine.UI.Toggle[] Colors4, Colors6;

    private int currentIndex4 = -1;
    private int currentIndex6 = -1;

    public void InitColors(int color4, int color6)
    {
        // The listeners are swapped for an empty event while isOn is set and then restored
        // afterwards. Without this, setting isOn would call Color4ChangedInUi and trigger a save.
        var lastToggleEvent4 = Colors4[color4].onValueChanged;
        Colors4[color4].onValueChanged = new UnityEngine.UI.Toggle.ToggleEvent();

        var lastToggleEvent6 = Colors6[color6].onValueChanged;
        Colors6[color6].onValueChanged = new UnityEngine.UI.Toggle.ToggleEvent();

        if (color4 != currentIndex4)
        {
            Colors4[color4].isOn = true;
        }

        if (currentIndex6 != color6)
        {
            Colors6[color6].isOn = true;
        }

        Colors4[color4].onValueChanged = lastToggleEvent4;
        Colors6[color6].onValueChanged = lastToggleEvent6;
    }

    public void UpdateSelected(int color4, int color6)
    {
        if (color4 != currentIndex4)
        {
            Colors4[color4].isOn = true;
        }

        if (currentIndex6 != color6)
        {
            Colors6[color6].isOn = true;
        }
    }

    //Called from unity UI
    public void On4ColorToggleValueChanged(bool value)
    {
        if (value)
        {
            // Converts the toggle that is on into its array index; -1 if none is on.
            var index = Array.FindIndex(Colors4, w => w.isOn);
            CustomizationManager.Color4ChangedInUi(index);
        }
    }

    //Called from unity UI
    public void On6ColorToggleValueChanged(bool value)
    {
        if (value)
        {
            var index = Array.FindIndex(Colors6, w => w.isOn);
            CustomizationManager.Color6ChangedInUi(index);
        }
    }
}
