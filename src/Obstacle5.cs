/*
 * Moves back and forth while the game runs. It eases toward a point 6 units from the local origin
 * along its starting direction. Once it is more than 5 from Center, it eases back until it is
 * within 0.1 of Center, then repeats.
 */
using UnityEngine;

public class Obstacle5 : MonoBehaviour
{
    private Vector3 Rotatedirect;
    private float speed = 200;

    private float Distance;
    private float DirectDistance = 6;
    public Transform Center;
    private bool isChange;
    private float movespeed = 2.5f;
    private Vector3 TargetPos;

    void Start()
    {
        // A start of (1,0,0) gives a target of (6,0,0); a start at the origin gives a zero target.
        TargetPos = transform.localPosition.normalized * DirectDistance;        
    }

    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            Distance = Vector3.Distance(this.transform.localPosition, Center.localPosition);
            RotateRounds();
        }
    }

    /// <summary>
    /// 曲线前进
    /// </summary>
    private void Rotate()
    {
        transform.Rotate(Rotatedirect * Time.deltaTime * speed);
    }

    private void RotateRounds()
    {
        if(!isChange)
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, TargetPos, Time.deltaTime * movespeed);
            if(Distance > 5)
            {
                isChange = true;
            }
        }
        else
        {
            transform.localPosition = Vector3.Lerp(transform.localPosition, Center.localPosition, Time.deltaTime * movespeed);
            if(Distance < 0.1f)
            {
                isChange = false;
            }
        }
    }
}
