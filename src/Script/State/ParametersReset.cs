/*
 * Clears the Animator bool that triggered a show, hide or camera-move transition as soon as the
 * target state is entered, so the flag does not stay true. The Animator's GameObject name picks
 * the set of parameters, and the name of the state being entered picks which bool of that pair is
 * cleared. Each panel has a ScaleToShow and a ScaleToHide state, and the camera has two move
 * states.
 */
using UnityEngine;

public class ParametersReset : StateMachineBehaviour {

    public ParametersReset()
    {
        MyLogUtils.log_stack("called  ====   ParametersReset..ctor");
    }

    // OnStateEnter is called when a transition starts and the state machine starts to evaluate this state
    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        MyLogUtils.log_stack("called  ====   ParametersReset.OnStateEnter");
        
        // animator.name is the name of the GameObject that holds the Animator, so renaming an
        // object in the scene makes it fall through to default, where no bool is reset.
        switch (animator.name)
        {
            case ("Main_Parent"):
                // A state has only one name, so at most one of the two checks can match on any
                // entry; entering any other state leaves both bools unchanged.
                if (stateInfo.IsName("ScaleToShow"))
                {
                    animator.SetBool("MainScene_Show", false);
                }
                if (stateInfo.IsName("ScaleToHide"))
                {
                    animator.SetBool("MainScene_Hide", false);
                }
                break;
            case ("Set_Parent"):
                if (stateInfo.IsName("ScaleToShow"))
                {
                    animator.SetBool("SetScene_Show", false);
                }
                if (stateInfo.IsName("ScaleToHide"))
                {
                    animator.SetBool("SetScene_Hide", false);
                }
                break;
            case ("Help_Parent"):
                if (stateInfo.IsName("ScaleToShow"))
                {
                    animator.SetBool("HelpScene_Show", false);
                }
                if (stateInfo.IsName("ScaleToHide"))
                {
                    animator.SetBool("HelpScene_Hide", false);
                }
                break;
            case ("LevelChoose_Parent"):
                if (stateInfo.IsName("ScaleToShow"))
                {
                    animator.SetBool("LevelChooseScene_Show", false);
                }
                if (stateInfo.IsName("ScaleToHide"))
                {
                    animator.SetBool("LevelChooseScene_Hide", false);
                }
                break;
            // The camera uses its own move states instead of ScaleToShow and ScaleToHide; the
            // state and parameter strings must match the Animator's names exactly.
            case ("Camera_viewUI"):
                if (stateInfo.IsName("CamMoveForard"))
                {
                    animator.SetBool("Cam_moveForard", false);
                }
                if (stateInfo.IsName("CamMoveBack"))
                {
                    animator.SetBool("Cam_moveBack", false);
                }

                break;
            case ("Quit_Parent"):
                if (stateInfo.IsName("ScaleToShow"))
                {
                    animator.SetBool("QuitScene_Show", false);
                }
                if (stateInfo.IsName("ScaleToHide"))
                {
                    animator.SetBool("QuitScene_Hide", false);
                }
                break;
            default:
                break;
        }
    }
}
