/*
 * Panning edges, with Non as the no-edge value at zero.
 */
using UnityEngine;

public enum PanningEdge
{
    Non,
    Left,
    Right,
    Up,
    Down
};
