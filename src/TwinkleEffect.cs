/*
 * Pulses a Text's alpha between 0 and 1, stepping by sin(deltaTime) each frame; at 60 fps that is
 * about 0.017 per frame, or roughly one second per fade.
 */
using UnityEngine;
using UnityEngine.UI;
public class TwinkleEffect : MonoBehaviour {

    Text text;
    Color crosscolor = new Color(1,1,1,1);
    float speed = 0.02f;
    float direct = -1;
	void Start () {
        text = transform.GetComponent<Text>();
	}
	
	void Update () {
        crosscolor.a += Mathf.Sin(Time.deltaTime) * direct;
        if (crosscolor.a <=0)
        {
            direct = 1;
        }
        if (crosscolor.a >=1)
        {
            direct = -1;
        }
        text.color = crosscolor;
	}
}
