/*
 * While the game runs, adds 0.02*sin(time) to each scale axis every physics step, with time
 * advancing 3 per second, so the size pulses.
 */
using UnityEngine;

public class Obstacle3 : MonoBehaviour
{
    private Vector3 AddScale = new Vector3(1, 1, 1);

    private float time;
    private float speed = 3f;
    private float scale = 0.02f;
    void FixedUpdate()
    {
        if (!PlayerControllerMove.Instance.isStart)
        {
            StartMove();
        }
    }

    private void StartMove()
    {
        time += Time.deltaTime * speed;
        transform.localScale += AddScale * Mathf.Sin(time) * scale;
    }
}
