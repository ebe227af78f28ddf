/*
 * Six sound identifiers: paddle, table, two applause sizes, boo and button.
 */
using UnityEngine;
using UnityEngine.Audio;

public enum AudioName {
    paddle,
    table,
    applauseBig,
    boo,
    applauseSmall,
    button,
}
