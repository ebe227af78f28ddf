/*
 * Turns the attached Projector off while the parent is outside a box on the x-z plane, and on
 * again once the parent is back inside, checking every frame.
 */
using UnityEngine;

public class ProjectorCheck : MonoBehaviour {

    Transform parentTrans;
    Projector pro;

    public ProjectorCheck()
    {
        MyLogUtils.log_stack("called  ====   ProjectorCheck..ctor");
    }

    void Awake()
    {
        MyLogUtils.log_stack("called  ====   ProjectorCheck.Awake");
        // Update reads both of these every frame, so the object needs a parent and a Projector.
        parentTrans = transform.parent;
        pro = GetComponent<Projector>();
        print("00000000000000000");
    }

    void Update()
    {
        MyLogUtils.log_stack("called  ====   ProjectorCheck.Update");
        // Inside the box means |x| < 0.85 and -0.5 < z < 1.7; for example, a parent at x = 0.9, z
        // = 1.0 disables the projector.
        if (Mathf.Abs(parentTrans.position.x) >= 0.85f || parentTrans.position.z <= -0.5f || parentTrans.position.z >= 1.7f)
        {
            pro.enabled = false;
        }
        else
        {
            if (pro.enabled == false)
            {
                pro.enabled = true;
            }
        }
    }
	
}
