/*
 * Reports a target selection: the chosen target, or an error code.
 */
using UnityEngine;

public interface ISelectTargetCallback
{
    void TARGETING_SUCCESS(int target);

    void TARGETING_FAILED(int error);
    
}
