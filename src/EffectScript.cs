/*
 * Destroys its game object once selfDestructTime, counted down each frame, reaches zero.
 */
using UnityEngine;

public class EffectScript : MonoBehaviour
{
    public float selfDestructTime = 2.1f;

    void Update()
    {
        selfDestructTime -= Time.deltaTime;
        if (selfDestructTime <= 0)
        {
            Destroy(gameObject);
        }
    }
}
