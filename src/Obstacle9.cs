/*
 * While the game runs, moves along local x at 4 units per second from its start, reversing past 8
 * and past -8, so a full 16-unit sweep takes 4 seconds. The bounds are absolute local x values,
 * not offsets from the start.
 */
using UnityEngine;

/// <summary>
/// 直线加速度运动
/// </summary>
public class Obstacle9 : MonoBehaviour
{
    private float xpos;
    private Vector3 OriginPos;
    private float xspeed = 4f;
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
        if (transform.localPosition.x > 8)
        {
            direct = -1;
        }
        if(transform.localPosition.x < -8)
        {
            direct = 1;
        }
    }
}
