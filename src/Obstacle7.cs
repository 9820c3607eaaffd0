/*
 * While the game runs, orbits RotateTarget's world position about the -z axis at 150 degrees per
 * second, one full circle every 2.4 seconds.
 */
using UnityEngine;

/// <summary>
/// 绕着中心圆点进行旋转
/// </summary>
public class Obstacle7 : MonoBehaviour
{
    public Transform RotateTarget;
    private float speed = 150;
    void FixedUpdate()
    {        
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }        
    }

    private void StartMove()
    {
        transform.RotateAround(RotateTarget.position, Vector3.back, Time.deltaTime * speed);
    }
}
