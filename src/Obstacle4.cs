/*
 * Moves the object along a sine wave while the game runs. Each physics step, x advances by xspeed
 * from the starting x, y swings between plus and minus Zhenfu around local 0, and the object spins
 * 10 degrees about world up. Past local x 15.75 it jumps to (-14.25,0,0), which becomes the new
 * starting point, and the wave phase restarts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 正弦曲线
/// </summary>
public class Obstacle4 : MonoBehaviour
{
    public enum Direction
    {
        up,
        down
    }
    public Direction direction;

    /// <summary>
    /// 波峰
    /// </summary>
    [Header("波峰")]
    public float Bofeng = 3;
    private float directioned;

    /// <summary>
    /// y轴
    /// </summary>
    private float ypos;

    /// <summary>
    /// x轴
    /// </summary>
    private float xpos;

    /// <summary>
    /// X轴的移动速度
    /// </summary>
    [Header("X轴的移动速度")] 
    public float xspeed = 0.05f;

    /// <summary>
    /// 初始速度
    /// </summary>
    [Header("初始速度")]
    public float MoveSpeedOrigin = 1;

    /// <summary>
    /// Y轴速度
    /// </summary>
    [Header("Y轴速度")]
    public float yspeed = 0.08f;

    /// <summary>
    /// 波形的振幅
    /// </summary>
    [Header("波形的振幅")]
    public float Zhenfu = 4.46f;

    /// <summary>
    /// 开始移动
    /// </summary>
    private bool ismove;

    private Vector3 OriginPos;

    void Start()
    {
        OriginPos = this.transform.localPosition;
        // direction is read only here, so changing it after Start has no effect.
        ChangeDirection();
    }

    void FixedUpdate()
    {
        
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }
    }

    /// <summary>
    /// 延时生成
    /// </summary>
    /// <param name="delaytime"></param>
    /// <returns></returns>
    IEnumerator DelaySpwan(float delaytime)
    {
        yield return new WaitForSeconds(delaytime);
        ismove  = true;
    }

    private void StartMove()
    {
        Vector3 vector = Vector3.zero;
        MoveSpeedOrigin += yspeed;
        // directioned is 1 or -1 and mirrors the wave. For example, the first step with defaults
        // gives phase 1.08+3 = 4.08, sin ≈ -0.806, so y ≈ -3.6 for up.
        ypos = Zhenfu * Mathf.Sin(MoveSpeedOrigin + Bofeng) * directioned;
        xpos += xspeed;
        vector.y = ypos;
        vector.x = xpos + OriginPos.x;
        transform.localPosition = vector;

        transform.Rotate(Vector3.up * 10,Space.World);
        if (transform.localPosition.x > 15.75f)
        {
            transform.localPosition = new Vector3(-14.25f, 0, 0);
            ClearData();
        }
    }

    /// <summary>
    /// 更改方向
    /// </summary>
    private void ChangeDirection()
    {
        switch(direction)
        {
            case Direction.up:
                directioned = 1;
                break;
            case Direction.down:
                directioned = -1;
                break;
        }
    }

    private void ClearData()
    {
        ypos = 0;
        xpos = 0;
        // This resets to 0, not the initial 1, so later passes start at phase Bofeng rather than
        // Bofeng+1.
        MoveSpeedOrigin = 0;
        OriginPos = transform.localPosition;
    }
}
