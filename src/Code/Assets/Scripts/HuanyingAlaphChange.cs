/*
 * Holds a renderer and a float field; it only logs when constructed.
 */
using UnityEngine;

public class HuanyingAlaphChange : MonoBehaviour {

    Renderer render;
    float a;

    public HuanyingAlaphChange()
    {
        MyLogUtils.log_stack("called  ====   HuanyingAlaphChange..ctor");
    }
}
