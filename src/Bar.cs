/*
 * Drives the bar each physics step: it damps its position toward targetPosition plus an optional
 * random vertical shake offset, clamps it between the spawner's top and bottom lines while
 * shielded, and fires a particle burst once each time it comes back near the origin. Bar colour
 * and particle material are picked by index from inspector arrays, either at Start or from a menu
 * object whose name parses as the index, and each choice is saved through the gameManager found by
 * name in Start.
 */
using System;
using UnityEngine;

public class Bar : MonoBehaviour
{
    public UnityEngine.Vector3 targetPosition;
    public SpriteRenderer _barLine;
    public GameObject[] _shieldLines;
    public UnityEngine.ParticleSystem _particleSystem;
    public UnityEngine.Color[] _barColors;
    public int _currentBarColor;
    public UnityEngine.Material[] _particleMaterials;
    public int _currentParticleMaterial;
    private bool ended;
    private gameManager _gm;
    public bool _shaking;
    public bool _shielded;
    private UnityEngine.Vector3 shakePosition;
    public float _shakeIntervalBase;
    public float _shakeStrengh;
    private float _shakeInterval;
    public float smoothFactor = 50f;
    /// <summary>
    /// Holds SmoothDamp's current speed between steps; it has to stay a field for the motion to
    /// stay continuous.
    /// </summary>
    private UnityEngine.Vector3 velocity = UnityEngine.Vector3.zero;
    private bool _particlesPlayed;

    private void Start()
    {
        _gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        targetPosition = new UnityEngine.Vector3(0f, 0f, 0f);
        shakePosition = new UnityEngine.Vector3(0f, 0f, 0f);
        _shakeInterval = _shakeIntervalBase;
        SetupBar();
    }

    public void StartShaking(float duration)
    {
        _shaking = true;
    }

    public void StopShaking()
    {
        _shaking = false;
        // Zeroing the offset lets the bar settle on targetPosition, and restoring the interval
        // makes the next shake wait a full period.
        shakePosition = new UnityEngine.Vector3(0f, 0f, 0f);
        _shakeInterval = _shakeIntervalBase;
    }

    public void StartShield(float duration)
    {
        _shielded = true;
        _shieldLines[0].SetActive(_shielded);
        _shieldLines[1].SetActive(_shielded);
    }

    public void StopShield()
    {
        _shielded = false;
        _shieldLines[0].SetActive(_shielded);
        _shieldLines[1].SetActive(_shielded);
    }

    public void SetupBar()
    {
        // Both stored indices must be valid for their arrays, or this throws.
        _barLine.color = _barColors[_currentBarColor];
        _particleSystem.gameObject.GetComponent<ParticleSystemRenderer>().material = _particleMaterials[_currentParticleMaterial];
    }

    public void SwitchBarColor(GameObject _go)
    {
        int colorIndex = 0;
        // A name that doesn't parse leaves colorIndex at 0, so the first colour is picked.
        int.TryParse(_go.name, out colorIndex);

        // Colours are compared by value, so any entry equal to the current colour is ignored,
        // whatever its index.
        if (_barColors[_currentBarColor] == _barColors[colorIndex])
        {
            return;
        }

        if (_go.transform.GetChild(0).gameObject.activeSelf)
        {
            return;
        }

        _barLine.color = _barColors[colorIndex];
        _currentBarColor = colorIndex;
        _gm._lsm.SaveSettings();

        // Mission 10 is completed at most once, and only by picking a colour other than index 0.
        if (_gm._tm.missionCompleteStatus[10] == 0 && colorIndex != 0)
        {
            _gm._tm.CompleteMissionWithAutoPopup(10);
        }
    }

    public void SwitchBarParticle(GameObject _go)
    {
        int materialIndex = 0;
        int.TryParse(_go.name, out materialIndex);

        if (_go.transform.GetChild(0).gameObject.activeSelf)
        {
            return;
        }

        _particleSystem.gameObject.GetComponent<ParticleSystemRenderer>().material = _particleMaterials[materialIndex];
        _currentParticleMaterial = materialIndex;
        // Playing the system right after the material swap previews the new look.
        _particleSystem.Play();
        _gm._lsm.SaveSettings();
    }

    private void FixedUpdate()
    {
        if (_shaking)
        {
            // With a 0.1 s base and 0.02 s steps, for example, the offset changes about every
            // fifth or sixth step.
            if (_shakeInterval > 0f)
            {
                _shakeInterval -= UnityEngine.Time.deltaTime;
            }
            else
            {
                float shakeValue = UnityEngine.Random.Range(-_shakeStrengh, _shakeStrengh);
                shakePosition = new UnityEngine.Vector3(0f, shakeValue, 0f);
                _shakeInterval = _shakeIntervalBase;
            }
        }

        // smoothFactor is SmoothDamp's smooth time, so larger values make the bar close the gap
        // more slowly.
        transform.position = UnityEngine.Vector3.SmoothDamp(transform.position, targetPosition + shakePosition, ref velocity, smoothFactor);

        if (_shielded)
        {
            // Clamping runs after damping, so the shield limits the final position and not the
            // target.
            if (transform.position.y >= _gm.spawnr._lineTop.position.y)
            {
                transform.position = new UnityEngine.Vector3(transform.position.x, _gm.spawnr._lineTop.position.y, transform.position.z);
            }
            else if (transform.position.y <= _gm.spawnr._lineBottom.position.y)
            {
                transform.position = new UnityEngine.Vector3(transform.position.x, _gm.spawnr._lineBottom.position.y, transform.position.z);
            }
        }

        // The burst needs the target at the origin, y strictly between -0.1 and 0.1, and a started
        // spawner; _particlesPlayed then blocks repeats until the target moves off the origin.
        if (targetPosition == new UnityEngine.Vector3(0f, 0f, 0f))
        {
            if (transform.position.y < 0.1f)
            {
                if (transform.position.y > -0.1f && !_particlesPlayed)
                {
                    if (_gm.spawnr.started)
                    {
                        _particleSystem.Play();
                        _particlesPlayed = true;
                    }
                }
            }
        }

        if (targetPosition != new UnityEngine.Vector3(0f, 0f, 0f))
        {
            _particlesPlayed = false;
        }
    }

    public void PlayLoopedSound()
    {
        // Checking isPlaying keeps repeated calls from restarting the clip.
        if (!GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Play();
        }
    }

    public void StopLoopedSound()
    {
        if (GetComponent<AudioSource>().isPlaying)
        {
            GetComponent<AudioSource>().Stop();
        }
    }
}
