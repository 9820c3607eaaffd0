/*
 * Every frame, even while the game is halted, adds 0.025*sin(time) to each scale axis, with time
 * advancing 2 per second, so one pulse takes about 3.14 seconds.
 */
using UnityEngine;

/// <summary>
/// 循环缩放类
/// </summary>
public class ScaleSelf : MonoBehaviour
{
    private float time;
    public float speed = 2;
    private Vector3 AddScale = new Vector3(0.01f, 0.01f, 0.01f);
    public float scale = 2.5f;
    void Update()
    {
        
        time += Time.deltaTime * speed;
        transform.localScale += AddScale * Mathf.Sin(time) * scale;
    }
}
