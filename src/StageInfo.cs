/*
 * Value struct holding a stage's width and height as integers.
 */
using UnityEngine;

public struct StageInfo
{
    public int Width;
    public int Height;
}
