/*
 * Zoom levels numbered from one: NoZoom 1, HalfZoom 2, FullZoom 3.
 */
using UnityEngine;

public enum ZoomState
{
    NoZoom = 1,
    HalfZoom,
    FullZoom,
}
