/*
 * Sits still until the player is below it, within 15 units vertically and 3.5 horizontally. It
 * then drops with growing speed each physics step while the game runs. After it falls below world
 * y -16.5, ClearData resets its counters and trigger flag but does not move it; RecoverPosition
 * puts it back at its starting local position.
 */
using UnityEngine;

/// <summary>
/// 倒圆锥
/// </summary>
public class Obstacle11 : MonoBehaviour
{
    /// <summary>
    /// 玩家
    /// </summary>
    public Transform Player;

    /// <summary>
    /// 加速度
    /// </summary>
    public float Acceleration = 0.02f;
    private float moveorigin = 0;

    /// <summary>
    /// 和玩家的y轴距离
    /// </summary>
    private float Y_Distance;

    /// <summary>
    /// 和玩家的x轴距离
    /// </summary>
    private float X_Distance;

    /// <summary>
    /// 此刻的坐标
    /// </summary>
    private Vector3 moveVector;

    /// <summary>
    /// 初始坐标
    /// </summary>
    private Vector3 OriginVector;

    /// <summary>
    /// 停止距离检测,下坠
    /// </summary>
    private bool StopCheckDistance;

    void Start()
    {
        OriginVector = transform.localPosition;
        moveVector = transform.localPosition;
        Player = PlayerControllerMove.Instance.Player;       
    }

    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }
    }

    /// <summary>
    /// 开始移动
    /// </summary>
    private void StartMove()
    {
        Y_Distance = transform.position.y - Player.position.y;
        X_Distance = transform.position.x - Player.position.x;

        // Once triggered, the drop continues even if the player moves out of range.
        if(!StopCheckDistance)
        {
            if(CheckDistance())
            {
                StopCheckDistance = true;
            }
        }
        if(StopCheckDistance)
        {
            QuickDown();
        }
    }

    /// <summary>
    /// 检测玩家与自己的距离是否合适
    /// </summary>
    private bool CheckDistance()
    {
        // Y_Distance > 0 means the obstacle is above the player.
        if(Y_Distance < 15 && Y_Distance > 0 && Mathf.Abs(X_Distance) < 3.5f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 快速下降
    /// </summary>
    private void QuickDown()
    {
        moveorigin += Acceleration;
        // The step grows by Acceleration each time, so after n steps the drop is
        // Acceleration*n(n+1)/2. With 0.02, three steps drop 0.02+0.04+0.06 = 0.12.
        moveVector.y -= moveorigin;
        transform.localPosition = moveVector;

        if (transform.position.y < -16.5f)
        {
            ClearData();
        }
    }

    public void ClearData()
    {
        moveVector.y = 0;
        moveorigin = 0;
        moveVector = OriginVector;
        StopCheckDistance = false;
    }

    public void RecoverPosition()
    {
        transform.localPosition = OriginVector;
    }
}
