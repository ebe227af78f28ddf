/*
 * Three player paddle states, Reset, Move and FickBall, carrying no data.
 */
using UnityEngine;

public enum PlayerPaddleState {
    Reset,
    Move,
    FickBall,
  
}
