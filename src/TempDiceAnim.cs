/*
 * Animates a UI die by moving a RawImage's uvRect over frames of sprite sheets. Start builds frame
 * rectangles for a 2 by 8 start/end sheet and a 4 by 8 loop sheet. AnimateDice then shows the
 * start frames forward, the loop frames, and the start frames in reverse, pausing between frames.
 * Start must run before StartRoll, because the coroutine reads both arrays.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TempDiceAnim : MonoBehaviour
{
    public RawImage dice;
    public RawImage StartEndSheet;
    public RawImage LoopSheet;

    private Rect[] START_RECT_COORDINATES;
    private Rect[] LOOP_RECT_COORDINATES;

    /// <summary>
    /// Seconds each frame stays on screen.
    /// </summary>
    public float WaitTimeBetweenFrames = 0.03f;

    // Start is called before the first frame update
    void Start()
    {
        START_RECT_COORDINATES = FillRectCoordinate(2, 8);

        LOOP_RECT_COORDINATES = FillRectCoordinate(4, 8);

    }

    /// <summary>
    /// Splits a sheet into normalized UV cells stored row by row from the top. With row 2 and col
    /// 8, i 0 and j 0 give Rect(0, 0.5, 0.125, 0.5). UV y counts up from the bottom, so the top row
    /// sits at the highest y.
    /// </summary>
    Rect[] FillRectCoordinate(int row, int col)
    {
        Rect[] rect = new Rect[row * col];

        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < col; j++)
            {
                rect[i * col + j] = new Rect((float)j / col, ((float)row - i - 1) / row, (float)1 / col, (float)1 / row);
            }
        }
        return rect;
    }

    [ContextMenu("StartRoll")]
    public void StartRoll()
    {
        StartCoroutine(AnimateDice());
    }

    [ContextMenu("EndRoll")]
    public void EndRoll()
    {

    }



    IEnumerator AnimateDice()
    {
        // Total frames are 16 start, 32 loop and 16 reversed start, 64 in all.
        for (int i = 0; i < (START_RECT_COORDINATES.Length + LOOP_RECT_COORDINATES.Length + START_RECT_COORDINATES.Length); i++)
        {
            if(i < START_RECT_COORDINATES.Length)
            {
                dice.texture = StartEndSheet.mainTexture;
                dice.uvRect = START_RECT_COORDINATES[i];
                yield return new WaitForSeconds(WaitTimeBetweenFrames);
            }
            else if(i < START_RECT_COORDINATES.Length + LOOP_RECT_COORDINATES.Length)
            {
                dice.texture = LoopSheet.mainTexture;
                dice.uvRect = LOOP_RECT_COORDINATES[i - START_RECT_COORDINATES.Length];
                yield return new WaitForSeconds(WaitTimeBetweenFrames);
            }
            else
            {
                dice.texture = StartEndSheet.mainTexture;
                // Counts back through the start frames: i 48 shows frame 15 and i 63 shows frame
                // 0.
                dice.uvRect = START_RECT_COORDINATES[(START_RECT_COORDINATES.Length - 1) - (i - (START_RECT_COORDINATES.Length + LOOP_RECT_COORDINATES.Length ))];
                yield return new WaitForSeconds(WaitTimeBetweenFrames);

            }
        }
    }
}
