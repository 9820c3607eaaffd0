/*
 * While the game runs, moves along local x at a constant 2 units per second. Past x 14 it jumps to
 * (-10,0,0), which becomes the new start, so each later lap covers 24 units in 12 seconds.
 */
using UnityEngine;

/// <summary>
/// 直线初速度变加速度移动
/// </summary>
public class Obstacle8 : MonoBehaviour
{
    private float xpos;
    private Vector3 OriginPos;
    private float xspeed = 2f;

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
        xpos += Time.deltaTime * xspeed;
        transform.localPosition = new Vector3(xpos, 0, 0) + OriginPos;
        if (transform.localPosition.x > 14)
        {
            xpos = 0;
            transform.localPosition = new Vector3(-10, 0, 0);
            OriginPos = this.transform.localPosition;
        }
    }
}
