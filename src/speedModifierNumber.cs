/*
 * Shows a short-lived speed-change marker. On start it spawns the BBL bubble under the NGUI "UI
 * Root" and anchors it to this object. Each frame it grows the sprite toward scale 2 and fades it
 * until it destroys itself.
 */
using UnityEngine;

public class speedModifierNumber : MonoBehaviour
{
    public float _speedModifier;
    public float _time;

    Vector3 newScale;

    public GameObject BBL;
   
	GameObject _uiRoot;
	GameObject _spawnedBubble;

	public  bool _spawnScoreText = true;

	float alphA = 1.0f;

	// Use this for initialization
	void Start ()
    {
        _uiRoot = GameObject.Find("UI Root");

		GameObject bubble = NGUITools.AddChild(_uiRoot, BBL);
		bubble.GetComponent<UIWidget>().SetAnchor(gameObject, 0,0,0,0);
        // Values above 1 use the upgrades_1_title text; 1 or below, including 0, use
        // upgrades_0_title.
        if (_speedModifier>1)
        {
            bubble.GetComponentInChildren<UILabel>().text = Localization.Get("upgrades_1_title");
        }
        else
        {
            bubble.GetComponentInChildren<UILabel>().text = Localization.Get("upgrades_0_title");
        }

        _spawnedBubble = bubble;

        

       
    }
	
	// Update is called once per frame
	void Update ()
	{
		// Fades by a fixed 0.01 per frame rather than per second, so starting from alpha 1.0 the
		// object lasts about 95 frames at any frame rate.
		alphA -= 0.01f;
		
		Color spriteColor = GetComponent<SpriteRenderer>().color;

        newScale = new Vector3(2, 2, 2);
        
		transform.localScale =  Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * 5.0f);
		GetComponent<SpriteRenderer>().color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alphA);
		
		if (alphA < 0.05f)
		{
         
			Destroy(gameObject);
		}


        
    }
}
