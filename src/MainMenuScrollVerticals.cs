/*
 * Raycast filter for the main menu ScrollRect that allows vertical scrolling and accepts raycasts
 * only while the swipe gesture reports a vertical drag.
 */
using UnityEngine;
using UnityEngine.UI;


public class MainMenuScrollVerticals : MonoBehaviour, ICanvasRaycastFilter
{
	private ScrollRect _scrollRect;
	
	private void Start()
	{
		_scrollRect = GetComponent<ScrollRect>();
	}

	public bool IsRaycastLocationValid(Vector2 sp, Camera eventCamera)
	{
		_scrollRect.vertical = SimpleSwipeGesture._verticalMove;

		return SimpleSwipeGesture._verticalMove;
	}
}
