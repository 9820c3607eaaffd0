using UnityEngine;

/// <summary>
/// 折线形状的障碍物
/// </summary>
public class Obstacle10 : MonoBehaviour
{
    /// <summary>
    /// 波峰
    /// </summary>
    public float BoFeng;

    /// <summary>
    /// y轴
    /// </summary>
    public float ypos;

    /// <summary>
    /// 振幅
    /// </summary>
    public float Zhenfu = 4.46f;

    /// <summary>
    /// x轴
    /// </summary>
    public float right;
    public float direct = 1;

    /// <summary>
    /// 移动速度
    /// </summary>
    private float MoveSpeedOrigin = 1;

    /// <summary>
    /// 加速度
    /// </summary>
    public float SpeedAdd = 0.08f;

    /// <summary>
    /// 偏移量
    /// </summary>
    public float PianyiLiang = 4;

    /// <summary>
    /// 移动方向
    /// </summary>
    public int movedirect;
    void FixedUpdate()
    {        
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove(movedirect);
        }
    }

    /// <summary>
    /// 向左移动
    /// </summary>
    private void ToLeft()
    {
        Vector3 vector = Vector3.zero;
        MoveSpeedOrigin += SpeedAdd;
        // Each physics step adds SpeedAdd to the phase. With the defaults x = 4.46 * sin(phase +
        // BoFeng) - 4, which stays within -8.46 to 0.46.
        direct = Zhenfu * Mathf.Sin(MoveSpeedOrigin + BoFeng) - PianyiLiang;
        vector.x += direct;
        vector.y = ypos;
        // The whole local position is overwritten, so z is always 0 and the starting x is never
        // used.
        transform.localPosition = vector;
    }

    /// <summary>
    /// 向右移动
    /// </summary>
    private void ToRight()
    {
        Vector3 vector = Vector3.zero;
        MoveSpeedOrigin += SpeedAdd;
        // right offsets the phase, so a ToRight piece runs out of step with a ToLeft piece that
        // shares BoFeng.
        direct = Zhenfu * Mathf.Sin(MoveSpeedOrigin + BoFeng + right) - PianyiLiang;
        vector.x += direct;
        vector.y = ypos;
        transform.localPosition = vector;
    }

    /// <summary>
    /// 开始移动
    /// </summary>
    /// <param name="movedirect"></param>
    private void StartMove(int movedirect)
    {
        // Only 1 and 2 move the piece; any other movedirect leaves it still.
        switch(movedirect)
        {
            case 1:
                ToLeft();
                break;
            case 2:
                ToRight();
                break;
        }
    }
}
