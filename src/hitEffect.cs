/*
 * Destroys its own game object one second after it starts.
 */
using UnityEngine;

public class hitEffect : MonoBehaviour {

	void Start ()
    {
        Invoke("DeleteMe", 1f);
	}
	
	void DeleteMe()
    {
        Destroy(this.gameObject);
    }
}
