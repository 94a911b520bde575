/*
 * Shows a short-lived score popup. On Start it may add a text label under the NGUI "UI Root",
 * anchored to this object, with wording chosen by the score's sign, the bonus flags and the value
 * 999, and it schedules its own destruction after _fadeTime seconds. Meanwhile Update eases this
 * object's scale toward 1.
 */
using UnityEngine;

public class balance_bonus : MonoBehaviour
{
    public float _balanceScore;
    public float _currentMultiplayer;
    public GameObject BBL;
    public bool _speedBonus;
    public bool _doubleScoreKoniczynka;
    public bool _spawnScoreText = true;
    private UnityEngine.Vector3 newScale;
    private GameObject _uiRoot;
    private GameObject _spawnedScore;
    private float alphA = 1f;
    public Sprite _shamrockGreen;
    public Sprite _shamrockGolden;
    public Sprite _shamrockDouble;
    private float _fadeTime = 1.0f;

    private void Start()
    {
        if (_spawnScoreText)
        {
            _uiRoot = GameObject.Find("UI Root");
            // A zero score spawns no label, but the object still destroys itself on schedule.
            if (_balanceScore != 0f)
            {
                // The label is parented under UI Root and not under this object, so destroying
                // this object does not remove it.
                GameObject spawnedLabel = NGUITools.AddChild(_uiRoot, BBL);
                spawnedLabel.GetComponent<UIWidget>().SetAnchor(gameObject, 0, -300, 0, 0);
                if (_balanceScore > 0f)
                {
                    spawnedLabel.GetComponentInChildren<UILabel>().text = Localization.Get("hud_bonus") + "\n+" + _balanceScore;

                    if (_doubleScoreKoniczynka)
                    {
                        spawnedLabel.GetComponentInChildren<UILabel>().text = Localization.Get("hud_double_bonus") + "\n+" + _balanceScore;
                    }

                    // Later assignments overwrite earlier ones: the speed text beats the double
                    // text, which beats the plain text, so a score of 5 with both flags shows the
                    // speed text with +5.
                    if (_speedBonus)
                    {
                        spawnedLabel.GetComponentInChildren<UILabel>().text = Localization.Get("hud_speed_bonus") + "\n+" + _balanceScore;
                    }
                }
                else
                {
                    // A negative score prints its own minus sign, so -3 shows the penalty text
                    // followed by -3.
                    spawnedLabel.GetComponentInChildren<UILabel>().text = Localization.Get("hud_penalty") + " " + _balanceScore;
                }

                // 999 replaces whatever text was set above.
                if (_balanceScore == 999f)
                {
                    spawnedLabel.GetComponentInChildren<UILabel>().text = Localization.Get("hud_balance_lost");
                }

                _spawnedScore = spawnedLabel;
            }
        }
        Invoke("DestroyMe", _fadeTime);
    }

    private void Update()
    {
        newScale = new UnityEngine.Vector3(1f, 1f, 1f);
        // Each frame closes 5 × deltaTime of the remaining gap: a scale of 2 at deltaTime 0.02
        // becomes 1.9.
        transform.localScale = UnityEngine.Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * 5f);
    }

    private void DestroyMe()
    {
        Destroy(gameObject);
    }
}
