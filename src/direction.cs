/*
 * Axis enum with X as 0, Y as 1, and horizontal sharing the value of X.
 */
using UnityEngine;
 
[System.Serializable]
public enum direction:int {X,Y,horizontal=X};
