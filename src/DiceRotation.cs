/*
 * Spins a dice model freely and then tweens it to a face-up pose chosen by number. StartRotate
 * picks random per-axis spin rates, and FixedUpdate applies them while the rotate flag is set.
 * StopAt waits until the spin has run for at least ForceRotateTime, then tweens to the stored
 * rotation for that number and clears the flag.
 */
using DG.Tweening;
using UnityEngine;

public class DiceRotation : MonoBehaviour
{
    /// <summary>
    /// Euler angles for results 1 to 6, indexed by number minus one.
    /// </summary>
    private static Vector3[] TargetDirection =
    {
        new Vector3(180, 0, 180),
        new Vector3(270, 270, 180),
        new Vector3(270, 0, 180),
        new Vector3(270, 270, 0),
        new Vector3(-90, 0, 0),
        new Vector3(0, 0, 0)
    };

    public float Speed;
    public float Duration;
    public Transform DiceTransfor;
    private Vector3 Target;
    private Quaternion quaternion;
    private bool rotate;
    public MeshRenderer DiceMeshRenderer;
    private Vector3 randomVector = new Vector3(0, 0, 0);

    public float ResizeValue = 1f;

    private float startTime;
    public float ForceRotateTime = 1f;

    private void Awake()
    {
        Canvas tCanvas = FindObjectOfType<Canvas>();
        // Divides ResizeValue by the scale of the first Canvas found, so a canvas scaled 0.01 with
        // ResizeValue 1 gives a local scale of 100.
        transform.localScale = new Vector3(ResizeValue / tCanvas.transform.localScale.x, ResizeValue / tCanvas.transform.localScale.y, ResizeValue / tCanvas.transform.localScale.z);

    }

    public void StartRotate()
    {
        startTime = Time.time; // زمان شروع چرخش
        // Each axis gets a magnitude of 0.5 to 1 times Speed with a random sign, in degrees per
        // second.
        float x = Random.Range(.5f, 1f) * (Random.Range(0, 2f) > 1 ? 1 : -1);
        float y = Random.Range(.5f, 1f) * (Random.Range(0, 2f) > 1 ? 1 : -1);
        float z = Random.Range(.5f, 1f) * (Random.Range(0, 2f) > 1 ? 1 : -1);
        randomVector = new Vector3(x, y, z) * Speed;
        rotate = true;
    }

    public void StopAt(int Number)
    {
        if (!rotate)
            StartRotate(); // اگر چرخش هنوز شروع نشده، آن را آغاز کن

        float elapsed = Time.time - startTime; // مدت زمان اجرای چرخش
        if (elapsed > ForceRotateTime)
        {
            // اگر زمان بیش از حد باشه، فوراً چرخش را متوقف کن
            Target = TargetDirection[Number - 1];
            // Number must be 1 to 6 to index TargetDirection. Clearing rotate stops FixedUpdate
            // from fighting the tween.
            DiceTransfor.DOLocalRotate(Target, Duration, RotateMode.Fast);
            rotate = false;
        }
        else
        {
            // اگر زمان از حد مجاز کمتر باشه، کمی صبر کن قبل از توقف
            transform.DOLocalMoveX(0, ForceRotateTime - elapsed, false).OnComplete(() =>
            {
                // The local X tween only lasts for the time still missing before ForceRotateTime,
                // so with ForceRotateTime 1 and elapsed 0.3 the stop is applied 0.7 seconds later.
                Target = TargetDirection[Number - 1];
                DiceTransfor.DOLocalRotate(Target, Duration, RotateMode.Fast);
                rotate = false;
            });
        }
    }

    private void FixedUpdate()
    {
        if (rotate)
        {
            // In FixedUpdate, Time.deltaTime equals the fixed step, so each axis turns by its rate
            // per step about world axes through the dice's own position.
            DiceTransfor.RotateAround(DiceTransfor.position, Vector3.right, randomVector.x * Time.deltaTime);
            DiceTransfor.RotateAround(DiceTransfor.position, Vector3.up, randomVector.y * Time.deltaTime);
            DiceTransfor.RotateAround(DiceTransfor.position, Vector3.forward, randomVector.z * Time.deltaTime);
        }
    }
}
