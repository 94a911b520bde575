/*
 * Runs a countdown on a bomb that carries a Rune. The timer starts at Start, or later in Update
 * once the Rune stops being hidden, and the alpha tween is held off while it is hidden. When the
 * delay runs out, DestroyBomb moves the balance through gameManager by 5 against the bomb's
 * gravity direction, plays a sound, spawns the explosion prefab and removes the bomb.
 */
using UnityEngine;

public class bombNumber : MonoBehaviour
{
    public int _destructionDelay;
    public UnityEngine.GameObject _explosionPrefab;
    private float _explosionTime = 5f;
    private Spawner spawn;
    private gameManager gm;
    private TweenAlpha _ta;
    private bool[] _ticks;
    private bool _invoked;

    private void Start()
    {
        // The lookup name begins with a space and must match the scene object's name exactly.
        spawn = GameObject.Find(" Spawner").GetComponent<Spawner>();
        gm = GameObject.Find("GameManager").GetComponent("gameManager") as gameManager;
        
        if (!gameObject.GetComponent<Rune>()._isHidden)
        {
            Invoke("DestroyBomb", _destructionDelay);
            _ticks = new bool[5];
            _invoked = true;
        }
        else
        {
            gameObject.GetComponent<TweenAlpha>().enabled = false;
        }
    }

    private void Update()
    {
        if (!_invoked && !gameObject.GetComponent<Rune>()._isHidden)
        {
            _invoked = true;
            Invoke("DestroyBomb", _destructionDelay);
            _ticks = new bool[5];
            gameObject.GetComponent<TweenAlpha>().enabled = true;
            gameObject.GetComponent<TweenAlpha>().ResetToBeginning();
        }

        if (!gameObject.GetComponent<Rune>()._isHidden && _invoked)
        {
            // _explosionTime counts down from 5 separately from _destructionDelay, so the ticks at
            // 1.5, 1.0 and 0.5 seconds left line up with the explosion only when the delay is 5.
            _explosionTime -= Time.deltaTime;

            if (_explosionTime < 1.5 && !_ticks[0])
            {
                _ticks[0] = true;
                PlayTickSount();
            }

            if (_explosionTime < 1.0 && !_ticks[1])
            {
                _ticks[1] = true;
                PlayTickSount();
            }

            if (_explosionTime < 0.5 && !_ticks[2])
            {
                _ticks[2] = true;
                PlayTickSount();
            }
        }
    }

    private void PlayTickSount()
    {
        gm._sm.PlaySelectedSound(13);
    }

    private void DestroyBomb()
    {
        // A gravityScale of exactly 1 gives UpdateBar(-5) and -1 gives +5; any other value leaves
        // the bar unchanged.
        if (gameObject.GetComponent<Rigidbody2D>().gravityScale == 1f)
        {
            gm.UpdateBar(-5f);
        }
        else if (gameObject.GetComponent<Rigidbody2D>().gravityScale == -1f)
        {
            gm.UpdateBar(5f);
        }

        gm._sm.PlaySelectedSound(12);
        UnityEngine.GameObject go = (UnityEngine.GameObject)Instantiate(_explosionPrefab, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
