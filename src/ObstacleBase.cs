using UnityEngine;

/// <summary>
/// This is a plain class, not a MonoBehaviour. Obstaclemove does nothing unless a subclass
/// overrides it.
/// </summary>
public class ObstacleBase 
{
    /// <summary>
    /// 障碍物移动速度
    /// </summary>
    public float movespeed;

    /// <summary>
    /// 虚函数方便调用
    /// </summary>
    public virtual void Obstaclemove()
    {

    }

}
