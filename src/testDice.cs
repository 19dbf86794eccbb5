/*
 * Spins a 3D die. S starts a start clip followed by a repeating rotation clip, and while it plays
 * the first child also turns about z. Space sets the texture offset of the next face, queues an
 * end clip and uses a DOTween tween to rotate the child back to zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class testDice : MonoBehaviour
{
    public Animation animation;
    /// <summary>
    /// Six texture offsets laid out in thirds across two rows; v steps through them in order.
    /// </summary>
    static Vector2[] offsets = new Vector2[]
            {new Vector2(0.6666f,0.5f),new Vector2(0   ,0.5f)    ,new Vector2(0.3333f,0.5f)
            ,new Vector2(0.6666f,0f  ),new Vector2(0.0f,0f)      ,new Vector2(0.3333f,0f)};

    bool animationStoped;

    public float zRotation;

    int v;
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.S))
        {
            StartRotaion();
        }
        if (Input.GetKeyDown(KeyCode.Space))
        {
            StopRotaion();
        }

        if (animation.isPlaying && !animationStoped)
        {
            transform.GetChild(0).eulerAngles += new Vector3(0, 0, zRotation * Time.deltaTime);
        }
    }

    void StopRotaion()
    {
        // For example v 5 uses offsets[5], and the two lines below wrap v to 0.
        GetComponentInChildren<MeshRenderer>().material.mainTextureOffset = offsets[v];
        animation.PlayQueued("end_Of_Rotation");
        transform.GetChild(0).DOLocalRotate(new Vector3(0, 0, 0), 0.66f);
        animationStoped = true;
        v++;
        v %= 6;

    }

    public void StartRotaion()
    {
        animation.Play("start_Rotation");
        animation.PlayQueued("continue_Rotation");
        StartCoroutine(RotateDice());
        animationStoped = false;
    }
    /// <summary>
    /// Replays continue_Rotation each time the Animation goes idle, then restarts itself. It ends
    /// once animationStoped is set.
    /// </summary>
    IEnumerator RotateDice()
    {
        yield return new WaitUntil(() => !animation.isPlaying);
        if (animationStoped) yield break;
        animation.Play("continue_Rotation");
        StartCoroutine(RotateDice());
    }
}
