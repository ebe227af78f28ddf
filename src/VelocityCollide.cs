/*
 * Stores in vel and returns a Vector3 built from three floats, first calling MyLogUtils.log_stack.
 */
using UnityEngine;

public struct VelocityCollide
{
    private Vector3 vel;

    public Vector3 SetVel(float x, float y, float z)
    {
        MyLogUtils.log_stack("called  ====   VelocityCollide.SetVel");
        this.vel = new Vector3(x, y, z);
        return this.vel;
    }
}
