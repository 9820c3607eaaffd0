/*
 * While the game runs, slides along local x at 4.5 units per second from its starting position. It
 * turns back once x passes 3.7, and again once x drops below -0.9.
 */
using UnityEngine;

/// <summary>
/// 直线平移
/// </summary>
public class Obstacle6 : MonoBehaviour
{
    private float xpos;
    private Vector3 OriginPos;
    private float xspeed = 4.5f;
    private float direct = 1;

    void Start()
    {
        OriginPos = transform.localPosition;
    }

    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }    
    }

    private void StartMove()
    {
        xpos += Time.deltaTime * xspeed * direct;
        transform.localPosition = new Vector3(xpos, 0, 0) + OriginPos;
        // The bounds are absolute local x values, not offsets from the start.
        if (transform.localPosition.x > 3.7f)
        {
            direct = -1;
        }
        if (transform.localPosition.x < -0.9f)
        {
            direct = 1;
        }
    }
}
