/*
 * Stores and returns a Vector3 built from three floats, first calling MyLogUtils.log_stack.
 */
using UnityEngine;

public struct TargetPos
{
    private Vector3 pos;

    public Vector3 SetTargetPos(float x, float y, float z)
    {
        MyLogUtils.log_stack("called  ====   TargetPos.SetTargetPos");
        this.pos = new Vector3(x, y, z);
        return this.pos;
    }
}
