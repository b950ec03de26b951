using UnityEngine;

/// <summary>
/// Grows its object from nothing to its own scale over duration seconds, then removes itself.
/// </summary>
public class ScaleFadeIn : MonoBehaviour
{
    public float duration = 0.2f;

    private Vector3 targetScale;
    private float elapsed;

    void Awake()
    {
        targetScale = transform.localScale;
        transform.localScale = Vector3.zero;
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        transform.localScale = Vector3.Lerp(Vector3.zero, targetScale, Mathf.Clamp01(elapsed / duration));
        if (elapsed >= duration)
        {
            Destroy(this);
        }
    }
}
