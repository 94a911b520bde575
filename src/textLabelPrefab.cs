/*
 * Shows a short-lived text marker. On start it spawns the BBL bubble under the NGUI "UI Root",
 * anchors it to this object and fills its label with _text. Each frame it grows the sprite toward
 * scale 4 and fades it out.
 */
using UnityEngine;

public class textLabelPrefab : MonoBehaviour {

	

    Vector3 newScale;

    public GameObject BBL;

    GameObject _uiRoot;
    public string _text;


    public bool _spawnScoreText = true;

    float alphA = 1.0f;

	// Use this for initialization
	void Start ()
    {

        _uiRoot = GameObject.Find("UI Root");

       
        GameObject bubble = NGUITools.AddChild(_uiRoot, BBL);
        bubble.GetComponent<UIWidget>().SetAnchor(gameObject, 0, 0, 0, 0);

        bubble.GetComponentInChildren<UILabel>().text = _text;
        

        
        
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Alpha drops 0.01 per frame, so the object destroys itself after about 95 frames,
        // whatever the frame rate.
        alphA -= 0.01f;

        Color spriteColor = GetComponent<SpriteRenderer>().color;

        newScale = new Vector3(4, 4, 4);

        transform.localScale = Vector3.Lerp(transform.localScale, newScale, Time.deltaTime * 5.0f);
        GetComponent<SpriteRenderer>().color = new Color(spriteColor.r, spriteColor.g, spriteColor.b, alphA);
        


        if (alphA < 0.05f)
        {
            Destroy(gameObject);
        }
    }
}
