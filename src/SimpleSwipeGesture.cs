/*
 * Drives a five-page horizontal menu from mouse input. Each press decides once whether the drag is
 * vertical or horizontal and publishes that in static flags that the menu's raycast filters read.
 * UpdatePosition eases the ScrollRect toward the current page, shifted by the horizontal drag.
 * OnMouseUp turns the drag into a page change through SnapTo, which plays the page tweens. LockTo
 * pins one page and blocks input until Unlock.
 */
using System.Collections;
using System.Collections.Generic;
using ZenvoTor.UnityUI.UITweene;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SimpleSwipeGesture : MonoBehaviour
{
	public static int _currentIndex;
	[SerializeField] private ScrollRect _scrollRect;
	[SerializeField] private float _speed = 10;

	public UIPlayTween[] _uIPlayTween;

	public RectTransform _content;
	public RectTransform _view;
	public RectTransform[] _panels;
	public static bool _verticalMove;
	public static bool _horizontalMove;
	public static float horizontalNormalPosition;

	public Material disableButtonMat;

	private bool _directionChoosed;
	private Vector2 _startPos;
	private float _currentStartTime;
	private int _lastIndex;
	private float HorizontalXDelta;
	bool isLocked = false;

	public static int visoalIndex;

	public UnityAction<int> OnSelectionPageChangedEvent;
	private float _contentSizeX;

	public HomeSelectedButtonBG homeSelectedButtonBG;

	public GameObject TopMenuRefrence;
	public GameObject ArenaObject;
	public BottomSliderUI _bottomSliderUI;
	bool isLowLevelDevice = false;

	private void Start()
	{
		_lastIndex = _scrollRect.content.transform.childCount - 1;
		// With five children 3000 units wide, _lastIndex is 4 and _contentSizeX is 2400, the
		// divisor that turns drag pixels into normalized position.
		_contentSizeX = (_scrollRect.content.rect.width * _lastIndex) / (_lastIndex + 1);
		// Starts on the middle page.
		_currentIndex = 2;
	}

	private void OnEnable()
	{
		StartCoroutine(Initialize());
	}

	int lastIndex;
	private IEnumerator Initialize()
	{

		yield return new WaitForEndOfFrame();
		width = _view.rect.width;
		// Pages are laid out every width + 125 units.
		_content.sizeDelta = new Vector2((width + 100) * 5, 0);

		for (var i = 0; i <5; i++)
		{
			_panels[i].sizeDelta = new Vector2(width, 0);
			_panels[i].anchoredPosition = new Vector2((width + 125) * i, 0);
		}
		yield return new WaitForEndOfFrame();
		if (isLowLevelDevice)
		{
			// Reset first so the same-page check in SnapTo does not skip the jump to page 2.
			_currentIndex = 0;
			_scrollRect.enabled = false;
			SnapTo(2);
		}
		
		yield return new WaitForSeconds(3);

		// Ends the splash three seconds after layout.
		SplashScript.OnSplashEneded();
	}
	float width;
	void Update()
	{
		float r = width + 125;
		// Gives 0.5 when centred on the current page: with r 1125, page 2 and content at -2250, it
		// is (2250 + 562.5 - 2250) / 1125 = 0.5.
		horizontalNormalPosition = (-_content.anchoredPosition.x + r / 2f - (_currentIndex) * r) / r;

		if(!isLowLevelDevice)
			UpdatePosition();

        if (PopupUI.OpenPopupCount > 0)
            return;

        if (!isLocked)
		{
			// Leaving the content area counts as a release, which ends the drag.
			if(!RectTransformUtility.RectangleContainsScreenPoint(_scrollRect.content, Input.mousePosition, Camera.main))
			{
				OnMouseUp(Input.mousePosition);
				return;
			}

			if (Input.GetMouseButtonDown(0))
			{
				OnMouseDown(Input.mousePosition);
			}

			if (Input.GetMouseButtonUp(0))
			{
				OnMouseUp(Input.mousePosition);

			}


			if (Input.GetMouseButton(0))
			{
				OnMouse();
			}
		}
	}

	void OnMouse()
    {
        Vector2 mouseOffset = new Vector2(Input.mousePosition.x, Input.mousePosition.y) - _startPos;
        // The direction is chosen once per press, after the pointer has moved more than 0.1% of
        // the screen width.
        if (!_directionChoosed && mouseOffset.magnitude / Screen.width > 0.001f)
        {
            _verticalMove = Mathf.Abs(mouseOffset.x) < Mathf.Abs(mouseOffset.y);
            _horizontalMove = !_verticalMove;
            _directionChoosed = true;
        }

        if (_horizontalMove)
        {
            HorizontalXDelta = mouseOffset.x;
        }
    }

	private void UpdatePosition()
	{
		_currentStartTime += Time.deltaTime;
		// The easing pauses only during a drag with a chosen direction on page 2.
		if (!_directionChoosed || _currentIndex != 2)
		{
			float currentHorizontalPosition = ((float)_currentIndex / _lastIndex) - HorizontalXDelta / _contentSizeX;
			_scrollRect.horizontalNormalizedPosition = Mathf.Lerp(_scrollRect.horizontalNormalizedPosition, currentHorizontalPosition,
				Time.deltaTime * _speed);
		}

		// lastIndex is a separate field from _lastIndex. The page event fires once per arrival,
		// when the scroll is within 0.1 of the page's position.
		if (Mathf.Abs(_scrollRect.horizontalNormalizedPosition - (float)_currentIndex / _lastIndex) <= 0.1 && lastIndex != _currentIndex)
		{
			OnSelectionPageChangedEvent?.Invoke(_currentIndex);
			lastIndex = _currentIndex;
		}
	}

	public void SnapTo(int index)
	{
		if (isLocked)
			return;

		if (_currentIndex == index)
			return;

		if(isLowLevelDevice)
		{
			JumpTo(index);
			return;
		}

		_currentIndex = index;

		_uIPlayTween[index].Play(true);
		// The loop expects five tweens: the target plays forward and the rest play backward.
		for (int i = 0; i < 5; i++)
		{
			if(i != index)
				_uIPlayTween[i].Play(false); 
		}

		// The top menu shows only on pages 0 to 2.
		TopMenuRefrence.SetActive(index < 3);
	}

	public void JumpTo(int index)
	{

		// With _lastIndex 0, a positive index gives infinity, which becomes 0.
		float horizontalPosition = float.IsInfinity((float)index / _lastIndex) ? 0 : (float)index / _lastIndex;
		_scrollRect.horizontalNormalizedPosition = horizontalPosition;
		_currentIndex = index;

		_uIPlayTween[index].Play(true);
		for (int i = 0; i < 5; i++)
		{
			if (i != index)
				_uIPlayTween[i].Play(false);

			_panels[i].gameObject.SetActive(i == index);
		}

		TopMenuRefrence.SetActive(index < 3);
	}

	public void OnMouseUp(Vector2 position)
	{
		Vector2 res = position - _startPos;

		// A rightward drag of over 50 pixels goes back. A flick under 0.2 seconds steps one page,
		// while a slower drag takes the nearest page: at 0.3 with _lastIndex 4, 1.2 + 0.05
		// truncates to 1.
		if (res.x > 50)
		{
			int index = _currentIndex;
			if (_horizontalMove && !_verticalMove)
			{
				if (_currentStartTime < 0.2f)
				{
					index -= 1;
				}
				else
				{
					index = (int)(_scrollRect.horizontalNormalizedPosition * _lastIndex + 0.05f);
				}
			}
			if (index >= 0)
			{
				SnapTo(index);
			}
		}

		if (res.x < -50)
		{
			int index = _currentIndex;
			if (_horizontalMove && !_verticalMove)
			{
				if (_currentStartTime < 0.2f)
				{
					index += 1;
				}
				else
				{
					// At 0.6, 2.4 - 0.05 truncates to 2, giving page 3.
					index = 1 + (int)(_scrollRect.horizontalNormalizedPosition * _lastIndex - 0.05f);
				}
			}

			if (index < _scrollRect.content.transform.childCount)
			{
				SnapTo(index);
			}
		}
		_horizontalMove = false;
		// Every release restores vertical mode so scroll views accept vertical drags again.
		_verticalMove = true;
		_directionChoosed = false;
		HorizontalXDelta = 0;
	}

	public void OnMouseDown(Vector2 position)
	{
		_startPos = position;
		_currentStartTime = 0;
	}

	public void OpenArena()
    {
		ArenaObject.SetActive(true);
		_bottomSliderUI.PlayAnimationDown();
    }

	public void LockTo(int index)
	{
		enabled = true;
		// Snaps before setting isLocked, because SnapTo ignores calls while locked. Every button
		// except the locked page's button gets the disabled material.
		SnapTo(index);
		_scrollRect.enabled = false;
		isLocked = true;
		for (int i = 0; i < homeSelectedButtonBG.images.Length; i++)
		{
			homeSelectedButtonBG.images[i].material = (i == index) ? null : disableButtonMat;
        }
	}

	public void Unlock()
	{
		_scrollRect.enabled = true;
		isLocked = false;
		for (int i = 0; i < homeSelectedButtonBG.images.Length; i++)
		{
			homeSelectedButtonBG.images[i].material = null;
		}
	}
}
