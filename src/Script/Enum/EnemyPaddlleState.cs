/*
 * Five enemy paddle states: Null, two faqiu moves, moveToHitBall and backToInitPos.
 */
using UnityEngine;

public enum EnemyPaddlleState {
    Null,
    faqiuMoveX,
    faqiuMoveYZ,
    moveToHitBall,
    backToInitPos,
     
}
