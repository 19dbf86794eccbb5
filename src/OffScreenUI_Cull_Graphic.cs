/*
 * Every frame, enables this element's Graphic while its screen rectangle overlaps the viewport's
 * and disables it otherwise. When no viewport is assigned, Start falls back to the nearest Canvas
 * on this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffScreenUI_Cull_Graphic : MonoBehaviour 
{
    [SerializeField] private RectTransform _viewportRectangle;
    [SerializeField]
    [Space(15)]
    private RectTransform _ownRectTransform;
    
    [SerializeField] public Graphic _localGraphicComponent;
    
    private void Reset()
    {
        _ownRectTransform = transform as RectTransform;
        _localGraphicComponent = GetComponent<Graphic>();
    }

    private void Start()
    {
        if (_viewportRectangle == null)
            _viewportRectangle = ((GetComponentInParent(typeof(Canvas)) as Canvas).transform as RectTransform);
            
        _ownRectTransform = transform as RectTransform;
    }

    private void Update()
    {
        if (_viewportRectangle == null)
            return;
        
        //calculating in screenspace
        var overlaps = _ownRectTransform.rectTransfOverlaps_inScreenSpace(_viewportRectangle);
        
        if (overlaps)
            toggleElements_ifNeeded(true);
        else
            toggleElements_ifNeeded(false);
    }

    void toggleElements_ifNeeded(bool requiredValue)
    {
        // Only the Graphic component is toggled. This script stays enabled, so overlap keeps being
        // checked and the Graphic comes back when the element is visible again.
        if (_localGraphicComponent != null)
            _localGraphicComponent.enabled = requiredValue;
    }
}
