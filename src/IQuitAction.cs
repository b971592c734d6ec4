/*
 * A single Escape hook that implementers run as their quit action.
 */
using UnityEngine;

public interface IQuitAction {

    void        Escape();
    
}
