/*
 * Extension methods that turn a RectTransform into a screen rectangle with its origin at the top
 * left, reading its world position as pixels, and test two such rectangles for overlap.
 */
using UnityEngine;

internal static class Extensions {

    public static bool rectTransfOverlaps_inScreenSpace(this RectTransform rectTrans1, RectTransform rectTrans2)
	{
		var rect1 = getScreenSpaceRect(rectTrans1);
		var rect2 = getScreenSpaceRect(rectTrans2);
        
		return rect1.Overlaps(rect2);
	}

	public static Rect getScreenSpaceRect(this RectTransform transform)
	{
        var size = Vector2.Scale(transform.rect.size, transform.lossyScale);
 
        Rect rect = new Rect(transform.position.x, Screen.height - transform.position.y, size.x, size.y);
        // Moves the origin from the pivot to the top-left corner. For example, pivot (0.5,0.5),
        // size 100x50 at (200,300) with a screen height of 1000 gives x 150 and y 675.
        rect.x -= (transform.pivot.x * size.x);
        rect.y -= ((1.0f - transform.pivot.y) * size.y);
        
        return rect;
	}
}
