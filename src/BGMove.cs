/*
 * Scrolls two background tiles down in world space each physics step while
 * PlayerControllerMove.isStart is false, using the spawner's MoveSpeed.
 */
using UnityEngine;

/// <summary>
/// Moves both tiles down during play. A tile whose y reaches -30 is placed 30 above
/// the other tile.
/// </summary>
public class BGMove : MonoBehaviour
{
    private static BGMove instance;

    public static BGMove Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new BGMove();
            }
            return instance;
        }
    }

    public Transform BG1;
    public Transform BG2;
    private Vector3 OriginPos = new Vector3(0,30,0);
    public float Speed;

    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        // This copies the value once, so later changes to the spawner's MoveSpeed do not reach
        // this component.
        Speed = SpwanObstacle.Instance.MoveSpeed;
    }

    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            move(BG1, BG2);
        }    
    }

    public void move(Transform obj, Transform obj1)
    {                    
        obj.Translate(Vector3.down * Time.deltaTime * Speed, Space.World);
        obj1.Translate(Vector3.down * Time.deltaTime * Speed, Space.World);

        if (obj.position.y <= -30f)
        {
            // obj is checked first, so obj1's check below already sees obj's new position. For
            // example, obj at -30.1 with obj1 at -0.1 moves obj to 29.9.
            obj.position = obj1.position + OriginPos;
        }
        if (obj1.position.y <= -30f)
        {
            obj1.position = obj.position + OriginPos;
        }
    }
}
