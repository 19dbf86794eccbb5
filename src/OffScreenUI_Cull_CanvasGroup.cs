/*
 * Every frame, compares this element's screen rectangle with a viewport's and sets the
 * CanvasGroup's alpha to 1 on overlap and to 0 otherwise. When no viewport is assigned, Start
 * falls back to the nearest Canvas on this object or its parents.
 */
using UnityEngine;
using UnityEngine.UI;

public class OffScreenUI_Cull_CanvasGroup : MonoBehaviour 
{
    [SerializeField] private RectTransform _viewportRectangle;
    [SerializeField]
    [Space(15)]
    private RectTransform _ownRectTransform;
    
    [SerializeField] public CanvasGroup _localGraphicComponent;
    
    private void Reset()
    {
        // Editor Reset fills both references from this same GameObject.
        _ownRectTransform = transform as RectTransform;
        _localGraphicComponent = GetComponent<CanvasGroup>();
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
        // Alpha 0 only hides the group, and its interactable and blocksRaycasts settings are left
        // unchanged.
        if (_localGraphicComponent != null)
            _localGraphicComponent.alpha = requiredValue ? 1 : 0;
    }
}
