/*
 * Shows the frame rate on the attached UI Text, refreshed every updateInterval seconds and colored
 * red below 10, yellow below 30 and green otherwise.
 */
using UnityEngine;

[RequireComponent (typeof (UnityEngine.UI.Text))]
public class FPSDisplayScript : MonoBehaviour
{
    public float updateInterval = 0.5F;
     
    private float accum;
    private int frames;
    private float timeleft;
    private UnityEngine.UI.Text textComponent;

    void Start() {
        textComponent = GetComponent<UnityEngine.UI.Text>();

        if (!textComponent)
        {
            enabled = false;
            return;
        }
        timeleft = updateInterval;
    }

    void Update() {
        timeleft -= Time.deltaTime;
        // Each frame adds its instantaneous rate, scaled by timeScale, and the sum is averaged
        // over the frames counted: 30 frames of 1/60 s at timeScale 1 add up to 1800, which shows
        // as 60.00 FPS.
        accum += Time.timeScale / Time.deltaTime;
        ++frames;

        if(timeleft <= 0.0) {
            float FPS = accum / frames;
            string fpsStr = string.Format("{0:F2} FPS", FPS);
            textComponent.text = fpsStr;
            if(FPS < 10) {
                textComponent.color = Color.red;
            }
            else if(FPS < 30) {
                textComponent.color = Color.yellow;
            }
            else {
                textComponent.color = Color.green;
            }
            
            timeleft = updateInterval;
            accum = 0.0F;
            frames = 0;
        }
    }
}
