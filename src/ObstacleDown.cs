/*
 * Moves an obstacle down its own y axis at MoveSpeed per second every frame unless isMove is set.
 * Once it falls below local y -50, it hands itself back to the spawner by ObstacleIndex. It adds
 * one point the first time it passes below the player.
 */
using UnityEngine;

public class ObstacleDown : MonoBehaviour
{
    public float MoveSpeed;

    /// <summary>
    /// 障碍物Id
    /// </summary>
    public int ObstacleIndex;

    /// <summary>
    /// 玩家
    /// </summary>
    public Transform Player;

    /// <summary>
    /// 障碍物是否已被回收
    /// </summary>
    public bool isRecycle;

    /// <summary>
    /// 复位时不再移动
    /// </summary>
    public bool isMove;

    /// <summary>
    /// 物体是否已计分
    /// </summary>
    public bool isAddScore;

    public delegate void SetActiveToFalse(int index);

    public delegate void AddScore();

    public Vector3 OriginPos;

    void Start()
    {
        Player = PlayerControllerMove.Instance.Player;
        OriginPos = this.transform.localPosition;
    }

    void Update()
    {
        // This runs every frame regardless of PlayerControllerMove.isStart. Only isMove halts the
        // descent, and the recycle and score checks still run.
        ObstacleMoveDown(this.transform);
    }

    /// <summary>
    /// 攻击物品向下移动
    /// </summary>
    /// <param name="tranform"></param>
    private void ObstacleMoveDown(Transform tranform)
    {
        if (!isMove)
        {
            this.transform.Translate(Vector3.down * Time.deltaTime * MoveSpeed, Space.Self);
        }

        if (this.transform.localPosition.y < -50 && !isRecycle)
        {
            SpwanObstacle.Instance.RecycleObstacle(ObstacleIndex);
            isRecycle = true;
            // Clearing the flag lets the obstacle score again after it is reused.
            isAddScore = false;
        }

        CheckScore();
    }

    /// <summary>
    /// 检测记分板,通过记分
    /// </summary>
    private void CheckScore()
    {
        if(this.transform.position.y < Player.position.y && !isAddScore)
        {
            ScoreManager.Instance.AddScore();
            isAddScore = true;
        }
    }
}
