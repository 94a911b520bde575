/*
 * Destroys its own GameObject _destroyTime seconds after Start, by invoking its private Destroy
 * method by name.
 */
using System;
using UnityEngine;

public class destroyOverTime : MonoBehaviour
{
    public float _destroyTime;

    private void Start()
    {
        base.Invoke("Destroy", _destroyTime);
    }

    private void Destroy()
    {
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
