/*
 * Each physics step while the game runs, turns two child objects relative to the player. Trigger
 * contact swaps which child is visible: child 0 shows normally, and child 1 shows while a collider
 * is inside the trigger. ReSetData restores the normal state.
 */
using UnityEngine;

public class Obstacle1 : MonoBehaviour
{
    /// <summary>
    /// 一号组合物体
    /// </summary>
    private Transform obstacle1;

    /// <summary>
    /// 光的物体
    /// </summary>
    private Transform obstacle1_1;

    /// <summary>
    /// 玩家
    /// </summary>
    private Transform Player;

    /// <summary>
    /// 移动速度
    /// </summary>
    private float movespeed = 6;

    void Start()
    {
        obstacle1 = transform.GetChild(0);
        obstacle1_1 = transform.GetChild(1);
        // The hierarchy needs a root object named Scene with a child named Player.
        Player = GameObject.Find(@"/Scene/Player").GetComponent<Transform>();
    }

    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }
    }

    /// <summary>
    /// 启动目标
    /// </summary>
    public void ReSetData()
    {
        transform.GetChild(0).gameObject.SetActive(true);
        transform.GetChild(1).gameObject.SetActive(false);
    }

    /// <summary>
    /// 当玩家到达这个物体的时候变化状态
    /// </summary>
    /// <param name="other"></param>
    private void OnTriggerEnter(Collider other)
    {
        this.transform.GetChild(0).gameObject.SetActive(false);
        this.transform.GetChild(1).gameObject.SetActive(true);
    }

    private void OnTriggerExit(Collider other)
    {
        this.transform.GetChild(0).gameObject.SetActive(true);
        this.transform.GetChild(1).gameObject.SetActive(false);
    }
    /// <summary>
    /// 看向玩家
    /// </summary>
    /// <param name="obj"></param>
    private void LookAtPlayer(Transform obj)
    {
        Vector3 distance = obj.position - Player.position;
        // Dropping z keeps the rotation in the XY plane.
        distance = new Vector3(distance.x, distance.y, 0);
        // Turns the local -x axis to point from the player toward obj, so +x faces the player. For
        // example, obj at (2,0,0) with the player at the origin turns -x fully around to +x.
        obj.rotation =  Quaternion.FromToRotation(Vector3.left,distance);
    }

    private void StartMove()
    {
        LookAtPlayer(obstacle1);
        LookAtPlayer(obstacle1_1);
    }
}
