/*
 * While the game runs, turns the object each frame about an axis chosen by rotatedirect. With
 * rotateround set to rotateself, it turns at speed degrees per second (250 by default).
 */
using UnityEngine;

/// <summary>
/// 游戏产生的转圈通用脚本
/// </summary>
public class RotateSelf : MonoBehaviour
{
    /// <summary>
    /// 方向
    /// </summary>
    public enum RotateDirect
    {
        /// <summary>
        /// Unity stores enum fields by their numeric value, so reordering these members changes
        /// what existing scenes select.
        /// </summary>
        down,
        up,
        forward,
        back
    }
    public RotateDirect rotatedirect;

    /// <summary>
    /// 旋转类型
    /// </summary>
    public enum RotateRound
    {
        rotateself,
        rotateround
    }
    public RotateRound rotateround;

    /// <summary>
    /// 转速
    /// </summary>
    public float speed = 250;

    /// <summary>
    /// 旋转的方向
    /// </summary>
    private Vector3 direct;

    void Start()
    {
        
    }

    void Update()
    {
        if(!PlayerControllerMove.Instance.isStart)
        {
            // The rotation uses the axis set by the previous frame's ChangeDirect. On the first
            // running frame direct is still zero and nothing turns, and a changed rotatedirect
            // takes effect one frame late.
            ChangeRotateType();
            ChangeDirect();
        }
    }

    private void ChangeRotateType()
    {
        switch(rotateround)
        {
            case RotateRound.rotateself:
                Rotate();
                break;
            case RotateRound.rotateround:
                RotateRounds();
                break;
        }
    }

    /// <summary>
    /// 更改方向
    /// </summary>
    private void ChangeDirect()
    {
        switch(rotatedirect)
        {
            case RotateDirect.down:
                direct = Vector3.down;
                break;
            case RotateDirect.up:
                direct = Vector3.up;
                break;
            case RotateDirect.forward:
                direct = Vector3.forward;
                break;
            case RotateDirect.back:
                direct = Vector3.back;
                break;
        }
    }

    /// <summary>
    /// 旋转
    /// </summary>
    private void Rotate()
    {
        // For example, at 250 and 60 frames per second this is about 4.2 degrees per frame.
        transform.Rotate(direct * Time.deltaTime * speed);
    }

    private void RotateRounds()
    {
        transform.RotateAround(this.transform.parent.localPosition, Vector3.down, 0);
    }
}
