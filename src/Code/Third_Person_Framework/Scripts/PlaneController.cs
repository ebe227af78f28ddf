/*
 * Reacts to the ball on a table surface. A collision plays the table sound and tells the ball
 * which half it landed on. A trigger entry either judges a fault or adds a score, depending on the
 * index field. The audio and ball references come from singletons fetched in Start.
 */
using UnityEngine;

public class PlaneController : MonoBehaviour
{

    AudioController audioCtrl; //声音控制脚本
    BallController ballCtrl; //小球控制脚本
    public Index index;

    public PlaneController()
    {
        MyLogUtils.log_stack("called  ====   PlaneController..ctor");
    }

    // Use this for initialization
    void Start()
    {
        MyLogUtils.log_stack("called  ====   PlaneController.Start");
        audioCtrl = MonoSingleton<AudioController>.Instance;//拿到唯一的声音控制脚本
        ballCtrl = BallController.instance; //拿到唯一的小球控制脚本
    }

    void OnCollisionEnter(Collision collision)
    {
        MyLogUtils.log_stack("called  ====   PlaneController.OnCollisionEnter");
        audioCtrl.playWhichClip(AudioName.table); //播放乒乓球打在桌子上的声音
        // Contact z above 0.58 counts as the enemy half; for example, z = 0.7 goes to the enemy
        // side, while z = 0.58 exactly goes to the player side.
        if (collision.contacts[0].point.z > 0.58f)
        {
            ballCtrl.enterEnemySide(); //改变小球状态
        }
        else
        {
            ballCtrl.enterPlayerSide();
        }
    }

    void OnTriggerEnter(Collider other)
    {
        MyLogUtils.log_stack("called  ====   PlaneController.OnTriggerEnter");
        // Only index_01 judges the ball illegal; any other index adds a score.
        if (index.CompareTo(Index.index_01) == 0)
        {
            ballCtrl.JudgeIllegal(); //改变小球状态
        }
        else
        {
            ballCtrl.AddScore();
        }

    }


}
