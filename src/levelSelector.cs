using UnityEngine;

public class levelSelector : MonoBehaviour
{
    public int[] levelStatus;
    // Use this for initialization
    void Start()
    {
        // Twenty slots, one per level, all starting at zero.
        levelStatus = new int[20];
    }

    // Update is called once per frame
    void Update()
    {

    }
}
