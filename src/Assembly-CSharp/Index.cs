/*
 * Two-value enum, index_01 and index_02, with no attached behavior.
 */
using UnityEngine;

public enum Index {
    index_01,
    index_02,

}
