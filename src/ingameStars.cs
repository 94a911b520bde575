/*
 * Shows one star-like icon in two states, chosen by the object's own name: ActivateStar and
 * ActivateStarSummary pick a lit sprite name, then play a grow-then-shrink scale pulse, while
 * ResetMe removes any tweens, restores scale 1, dims the icon and sets an unlit sprite. The two
 * activate methods differ only in peak scale, 1.3 versus 2. Each call clears earlier TweenScale
 * components first, so repeated calls restart the pulse instead of stacking it.
 */
using UnityEngine;

public class ingameStars : MonoBehaviour {

    public Sprite balanceFailed;
    public Sprite balance;
    public Sprite _silverStar;
    public Sprite _goldenStar;
    public Sprite _goldenMasterStar;
    public Sprite _silverMasterStar;
    public Sprite _goldenStaticStar;
    public Sprite _silverStaticStar;

    private bool _wasAnimated;
    public bool _stopped;
    private Spawner spawn;
    private levelManager lmanager;
    private gameManager gm;
    private string _sprite;

    public bool _masterOnSummary;

	void Start ()
    {
        this.transform.localScale = new Vector3(1, 1, 1);
        lmanager = GameObject.Find("GameManager").GetComponent<levelManager>();
        spawn = GameObject.Find(" Spawner").GetComponent<Spawner>();
        gm = GameObject.Find("GameManager").GetComponent<gameManager>();
    }

    public void ActivateStar()
    {
        // Alpha 1 makes the icon fully opaque, undoing the 0.2 alpha that ResetMe sets.
        gameObject.GetComponent<UISprite>().color = new Color(255, 255, 255, 1);

        // A name that matches none of these groups leaves _sprite at whatever it held before,
        // which is null until a match has happened.
        if (name == ("star1") || name == ("star2") || name == ("star3") || name == ("star4"))
        {
            _sprite = "goldenStar";
        }
        if (name == ("star1s") || name == ("star2s") || name == ("star3s") || name == ("star4s"))
        {
            _sprite = "goldenPuchar";
        }
        if (name == ("m01") || name == ("m02") || name == ("m03"))
        {
            _sprite = "masterGreenStar";
        }

        AnimateThis();
    }
    public void ActivateStarSummary()
    {
        gameObject.GetComponent<UISprite>().color = new Color(255, 255, 255, 1);

        if (name == ("star1") || name == ("star2") || name == ("star3") || name == ("star4"))
        {
            _sprite = "goldenStar";
        }
        if (name == ("star1s") || name == ("star2s") || name == ("star3s") || name == ("star4s"))
        {
            _sprite = "goldenPuchar";
        }
        if (name == ("m01") || name == ("m02") || name == ("m03"))
        {
            _sprite = "masterGreenStar";
        }

        AnimateThisSummary();
    }

    /// <summary>
    /// Removing the old tweens keeps an earlier pulse from fighting the new one.
    /// </summary>
    void AnimateThis()
    {
        TweenScale[] oldTweens = GetComponents<TweenScale>();
        foreach (TweenScale oldTween in oldTweens)
        {
            Destroy(oldTween);
        }
        TweenScale growTween = gameObject.AddComponent<TweenScale>();
        growTween.from = new Vector3(1, 1, 1);
        growTween.to = new Vector3(1.3f, 1.3f, 1.3f);
        // Destroy only takes effect at the end of the frame, so this finds the first TweenScale
        // still attached, an old one if any existed, otherwise growTween itself, and copies its
        // curve.
        growTween.animationCurve = this.GetComponent<TweenScale>().animationCurve;
        growTween.duration = 1;
        growTween.PlayForward();

        // The sprite swaps as the grow starts, not after it.
        GetComponent<UISprite>().spriteName = _sprite;

        // A tween of its own, so the shrink settings leave the grow tween as it is.
        TweenScale shrinkTween = gameObject.AddComponent<TweenScale>();
        shrinkTween.from = new Vector3(1.3f, 1.3f, 1.3f);
        shrinkTween.to = new Vector3(1, 1, 1);
        shrinkTween.duration = 0.3f;
        // The delay equals the grow duration, so the shrink starts as the grow ends: 1 to 1.3 over
        // 1 s, then 1.3 back to 1 over 0.3 s, 1.3 s in all.
        shrinkTween.delay = 1f;
        shrinkTween.PlayForward();
    }

    void AnimateThisSummary()
    {
        TweenScale[] oldTweens = GetComponents<TweenScale>();
        foreach (TweenScale oldTween in oldTweens)
        {
            Destroy(oldTween);
        }
        TweenScale growTween = gameObject.AddComponent<TweenScale>();
        growTween.from = new Vector3(1, 1, 1);
        // Peak is 2 here, so the summary pulse runs 1 to 2 over 1 s, then 2 back to 1 over 0.3 s.
        growTween.to = new Vector3(2f, 2f, 2f);
        growTween.animationCurve = this.GetComponent<TweenScale>().animationCurve;
        growTween.duration = 1;
        growTween.PlayForward();

        GetComponent<UISprite>().spriteName = _sprite;

        TweenScale shrinkTween = gameObject.AddComponent<TweenScale>();
        shrinkTween.from = new Vector3(2f, 2f, 2f);
        shrinkTween.to = new Vector3(1, 1, 1);
        shrinkTween.duration = 0.3f;
        shrinkTween.delay = 1f;
        shrinkTween.PlayForward();
    }

    public void ResetMe()
    {
        TweenScale[] oldTweens = GetComponents<TweenScale>();
        foreach (TweenScale oldTween in oldTweens)
        {
            Destroy(oldTween);
        }
        this.transform.localScale = new Vector3(1, 1, 1);
        // Alpha 0.2 marks the unlit state that ActivateStar later restores to 1.
        gameObject.GetComponent<UISprite>().color = new Color(255, 255, 255, 0.2f);

        if (name == ("star1") || name == ("star2") || name == ("star3") || name == ("star4") )
        {
            GetComponent<UISprite>().spriteName = "silverStar";
        }
        if (name == ("star1s") || name == ("star2s") || name == ("star3s") || name == ("star4s"))
        {
            GetComponent<UISprite>().spriteName = "silverPuchar";
        }
        // Only ResetMe handles "B"; neither activate method sets a sprite for it.
        if(name == ("B"))
        {
            GetComponent<UISprite>().spriteName = "balance_text_2";
        }



        // _masterOnSummary chooses which unlit sprite the m01 to m03 icons get.
        if (_masterOnSummary)
        {
            if (name == ("m01") || name == ("m02") || name == ("m03"))
            {
                GetComponent<UISprite>().spriteName = "masterSilverStar2";
            }
        }
        else
        {
            if (name == ("m01") || name == ("m02") || name == ("m03"))
            {
                GetComponent<UISprite>().spriteName = "kwiat";
            }
        }
    }

}
