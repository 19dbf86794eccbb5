/*
 * Virtualizes a vertical list by keeping only a pool of item objects, sized to the view plus six
 * spare rows, and letting Update recycle them as the content scrolls. InitializeScroll sizes the
 * content for all items and spawns the pool. Each frame, at most one object moves from top to
 * bottom and one from bottom to top, and subclasses fill each object through SetCustomData.
 * Vertical scrolling is enabled only while the swipe gesture reports a vertical drag.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DynamicScroll : MonoBehaviour, ICanvasRaycastFilter
{
    //Stats
    [SerializeField] protected GameObject _itemPrefab;
    [SerializeField] protected RectTransform _contentRectTransform;
    [SerializeField] protected RectTransform _viewRectTransform;
    [SerializeField] protected RectTransform _extraPanel;
    [SerializeField] protected RectTransform _downObject;

    private int _offset; //This is extraPanel offset
    private int _indexOffset;
    protected int _itemHeight;
    //Values
    protected int[] _indexes;
    protected List<GameObject> _dynamicScrollItems=new List<GameObject>();
    protected int _rectHeight;
    protected int _itemCount;
    public ScrollRect scrollRect;
    protected virtual void Update()
    {
        if (_itemCount <= 0)
        {
            return;
        }

        // Number of whole rows scrolled past the top of the view; _itemHeight must be nonzero.
        int range = (int)_contentRectTransform.anchoredPosition.y / _itemHeight;

        // Zero until the extra panel spans more than three rows, then negative; for _indexOffset 5
        // it is -2.
        int yOffset = 3 - (_indexOffset >= 3 ? _indexOffset : 3);

        if (_indexes[_indexes.Length - 1] < range + (int)_viewRectTransform.rect.height / _itemHeight + yOffset &&
            _indexes[_indexes.Length - 1] < _itemCount - 1)
        {
            for (int i = 0; i < _indexes.Length; i++)
            {
                _indexes[i]++;
            }

            // Recycles the top object to the slot just after the current last index.
            GameObject obj = _dynamicScrollItems[0];
            _dynamicScrollItems.RemoveAt(0);
            _dynamicScrollItems.Add(obj);
            obj.GetComponent<IDynamicScrollItem>().SetPosition(-_indexes[_indexes.Length - 1] * _itemHeight - _offset);
            SetCustomData(obj, _indexes[_indexes.Length - 1]);
        }

        if (_indexes[0] > range - (2 + _indexOffset) && _indexes[0] > 0)
        {
            for (int i = 0; i < _indexes.Length; i++)
            {
                _indexes[i]--;
            }

            // This branch needs _indexes[0] > 0, which only happens after a downward recycle, so
            // the pool is full and _rectHeight - 1 is its last slot.
            GameObject obj = _dynamicScrollItems[_rectHeight - 1];
            _dynamicScrollItems.RemoveAt(_rectHeight - 1);
            _dynamicScrollItems.Insert(0, obj);
            obj.GetComponent<IDynamicScrollItem>().SetPosition(-_indexes[0] * _itemHeight - _offset);
            SetCustomData(obj, _indexes[0]);
        }
    }

    public IEnumerator InitializeScroll(int count)
    {
        // Waits for the end of the frame so the view and panel rects have their laid-out sizes.
        yield return new WaitForEndOfFrame();

        ClearItems();

        if (_extraPanel != null)
        {
            _indexOffset = (int)_extraPanel.sizeDelta.y / _itemHeight;
            // The extra 5 leaves a gap below the extra panel. Both offsets keep their previous
            // values when no panel is assigned.
            _offset = (int)_extraPanel.sizeDelta.y + 5;
        }

        _itemCount = count;

        float DownHeight = 200;
        if (_downObject != null && _downObject.gameObject.activeInHierarchy)
            DownHeight = _downObject.rect.height + 120;

        _contentRectTransform.sizeDelta = new Vector2(-30, count * _itemHeight + _offset + DownHeight);

        // A 1000-unit view with 100-unit rows gives 16 pooled objects, or fewer when count is
        // smaller.
        _rectHeight = (int)(_viewRectTransform.rect.height / _itemHeight) + 6;

        _indexes = new int[Mathf.Min(_rectHeight, count)];

        for (int i = 0; i < _indexes.Length; i++)
        {
            GameObject obj = InstantiateItem(i);
            _dynamicScrollItems.Add(obj);
            obj.GetComponent<IDynamicScrollItem>().SetPosition(-i * _itemHeight - _offset);
            _indexes[i] = i;
        }
    }

    public void ClearItems()
    {
        foreach (var item in _dynamicScrollItems)
        {
            Destroy(item);
        }

        _dynamicScrollItems.Clear();
    }

    protected virtual GameObject InstantiateItem(int index)
    {
        return Instantiate(_itemPrefab, _contentRectTransform);
    }

    protected virtual void SetCustomData(GameObject dynamicScrollItem, int index)
    {
    }

    public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
    {
        scrollRect.vertical = SimpleSwipeGesture._verticalMove;

        return SimpleSwipeGesture._verticalMove;
    }
}
