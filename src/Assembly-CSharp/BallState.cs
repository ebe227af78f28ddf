using UnityEngine;

public enum BallState {
    StateUp,    //开场 发球  我方 ：UP  中立：Down
    StateDown,

    FaqiuPlayer,
    FaqiuEnemy,


    AddForcePlayer,
    AddForceEnemy,
    DuringMove,
}
