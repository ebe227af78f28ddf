/*
 * Pairs a position with a time step, and keeps an axis-aligned box that clamps vectors into it.
 */
using UnityEngine;

public struct Movement
{
    public float deltaTime;
    public Vector3 position;

    public Movement(Vector3 pos, float time)
    {
        MyLogUtils.log_stack("called  ====   Movement..ctor");
        this.position = pos;
        this.deltaTime = time;
    }
}

[System.Serializable]
public struct Vector3Range
{
    public Vector3 max;//这个范围的最大值
    public Vector3 min; //这个范围的最小值

    public Vector3 Clamp(Vector3 position)
    {
        MyLogUtils.log_stack("called  ====   Vector3Range.Clamp");
        // Each axis is clamped alone, so a point outside on one axis moves only along that axis.
        position.x = Mathf.Clamp(position.x, min.x, max.x); //范围内计算是否在XYZ范围内
        position.y = Mathf.Clamp(position.y, min.y, max.y); //范围内计算是否在XYZ范围内
        position.z = Mathf.Clamp(position.z, min.z, max.z); //范围内计算是否在XYZ范围内

        return position;
    }
}
