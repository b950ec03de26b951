/*
 * Destroys its own GameObject time seconds after Start runs, via a delayed Invoke.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float time = 1f;

    // Use this for initialization
    void Start()
    {
        Invoke("Remove", time);
    }

    void Remove()
    {
        Destroy(this.gameObject);
    }
}
