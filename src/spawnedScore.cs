/*
 * Grows its object toward 1.5 scale and destroys it one second after Start.
 */
using UnityEngine;

public class spawnedScore : MonoBehaviour
{

    Vector3 newScale;
    float alphA = 1;
    float _fadeTime = 1;

    void Start()
    {
        Invoke("DestroyMe", _fadeTime);
    }

    void Update()
    {
        newScale = new Vector3(1.5f, 1.5f, 1.5f);
        // Each frame closes a deltaTime-scaled share of the remaining gap, so growth slows near
        // 1.5.
        transform.localScale = Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * 5);
    }
    void DestroyMe()
    {
        Destroy(gameObject);
    }
}
