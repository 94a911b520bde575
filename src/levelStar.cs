/*
 * Sets the transparency of one menu sprite every frame from shop and level progress held on the
 * GameManager object. Start looks up the levelManager and shopManager components once. Update then
 * matches this object's own name against a fixed set of icon names. It picks an alpha of 0.1 for a
 * dim sprite, or 255 when the matching unlock condition holds, and writes it to the UI2DSprite as
 * a white color. The managers' arrays are only read here, and any object whose name is not listed
 * stays dim.
 */
using UnityEngine;


public class levelStar : MonoBehaviour
{
    /// <summary>
    /// Source of levelStatus, indexed by row; Update reads entries 0 through 11, so the array must
    /// hold at least twelve entries.
    /// </summary>
    private levelManager lmanager;
    /// <summary>
    /// Source of itemPurchaseStatus; entries 0 through 6 are read, and only a value of exactly 1
    /// counts as purchased.
    /// </summary>
    private shopManager smanager;
    // Use this for initialization
    void Start()
    {
        // Both managers are taken from the same object, found by name. If no object is called
        // GameManager, Find returns null and this line throws, leaving both fields null so every
        // Update fails as well.
        lmanager = GameObject.Find("GameManager").GetComponent<levelManager>();
        smanager = GameObject.Find("GameManager").GetComponent<shopManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Default alpha for anything locked or unrecognised. Every check below can only raise it
        // to 255, never lower it. Since an object has one name, at most one check matches, so the
        // order of the checks does not matter.
        float alpha = 0.1f;

        //======== set unlocked items visible ======//
        if (gameObject.name == "Item0icon" && smanager.itemPurchaseStatus[0] == 1) { 
            alpha = 255;
        }
        if (gameObject.name == "Item1icon" && smanager.itemPurchaseStatus[1] == 1) {
            alpha = 255;
        }
        if (gameObject.name == "Item2icon" && smanager.itemPurchaseStatus[2] == 1) {
            alpha = 255;
        }
        if (gameObject.name == "Item3icon" && smanager.itemPurchaseStatus[3] == 1) {
            alpha = 255;
        }
        if (gameObject.name == "Item4icon" && smanager.itemPurchaseStatus[4] == 1) {
            alpha = 255;
        }
        if (gameObject.name == "Item5icon" && smanager.itemPurchaseStatus[5] == 1) {
            alpha = 255;
        }
        if (gameObject.name == "Item6icon" && smanager.itemPurchaseStatus[6] == 1) {
            alpha = 255;
        }
        // Icons 7 to 10 are shown regardless of shop state.
        if (gameObject.name == "Item7icon") {
            alpha = 255;
        }
        if (gameObject.name == "Item8icon") {
            alpha = 255;
        }
        if (gameObject.name == "Item9icon") {
            alpha = 255;
        }
        if (gameObject.name == "Item10icon") {
            alpha = 255;
        }


        //======== set levels visible ======//
        if (gameObject.name == "0i") {
            alpha = 255;
        }


        // Slot k of a row is shown when that row's levelStatus exceeds k minus 1, so a value v
        // reveals slots 1 to v, capped at four. For example, levelStatus[3] == 2 shows 31 and 32
        // but leaves 33 and 34 dim.
        if (gameObject.name == "01" && lmanager.levelStatus[0] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "02" && lmanager.levelStatus[0] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "03" && lmanager.levelStatus[0] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "04" && lmanager.levelStatus[0] > 3) {
            alpha = 255;
        }


        // A row's entry icon depends on the previous row: it appears once that row's status is
        // above 0, so any progress in row 0 opens 1i.
        if (gameObject.name == "1i" && lmanager.levelStatus[0] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "11" && lmanager.levelStatus[1] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "12" && lmanager.levelStatus[1] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "13" && lmanager.levelStatus[1] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "14" && lmanager.levelStatus[1] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "2i" && lmanager.levelStatus[1] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "21" && lmanager.levelStatus[2] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "22" && lmanager.levelStatus[2] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "23" && lmanager.levelStatus[2] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "24" && lmanager.levelStatus[2] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "3i" && lmanager.levelStatus[2] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "31" && lmanager.levelStatus[3] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "32" && lmanager.levelStatus[3] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "33" && lmanager.levelStatus[3] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "34" && lmanager.levelStatus[3] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "4i" && lmanager.levelStatus[3] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "41" && lmanager.levelStatus[4] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "42" && lmanager.levelStatus[4] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "43" && lmanager.levelStatus[4] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "44" && lmanager.levelStatus[4] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "5i" && lmanager.levelStatus[4] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "51" && lmanager.levelStatus[5] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "52" && lmanager.levelStatus[5] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "53" && lmanager.levelStatus[5] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "54" && lmanager.levelStatus[5] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "6i" && lmanager.levelStatus[5] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "61" && lmanager.levelStatus[6] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "62" && lmanager.levelStatus[6] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "63" && lmanager.levelStatus[6] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "64" && lmanager.levelStatus[6] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "7i" && lmanager.levelStatus[6] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "71" && lmanager.levelStatus[7] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "72" && lmanager.levelStatus[7] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "73" && lmanager.levelStatus[7] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "74" && lmanager.levelStatus[7] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "8i" && lmanager.levelStatus[7] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "81" && lmanager.levelStatus[8] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "82" && lmanager.levelStatus[8] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "83" && lmanager.levelStatus[8] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "84" && lmanager.levelStatus[8] > 3) {
            alpha = 255;
        }


        if (gameObject.name == "9i" && lmanager.levelStatus[8] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "91" && lmanager.levelStatus[9] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "92" && lmanager.levelStatus[9] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "93" && lmanager.levelStatus[9] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "94" && lmanager.levelStatus[9] > 3) {
            alpha = 255;
        }


        // Two-digit rows reuse the pattern, so 101 means row 10 slot 1 while 11 means row 1 slot
        // 1. Names are compared whole, so these never collide.
        if (gameObject.name == "10i" && lmanager.levelStatus[9] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "101" && lmanager.levelStatus[10] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "102" && lmanager.levelStatus[10] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "103" && lmanager.levelStatus[10] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "104" && lmanager.levelStatus[10] > 3) {
            alpha = 255;
        }


        // Row 11 is the last row checked, which makes index 11 the highest levelStatus entry read.
        if (gameObject.name == "11i" && lmanager.levelStatus[10] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "111" && lmanager.levelStatus[11] > 0) {
            alpha = 255;
        }
        if (gameObject.name == "112" && lmanager.levelStatus[11] > 1) {
            alpha = 255;
        }
        if (gameObject.name == "113" && lmanager.levelStatus[11] > 2) {
            alpha = 255;
        }
        if (gameObject.name == "114" && lmanager.levelStatus[11] > 3) {
            alpha = 255;
        }
        // RGB stays white so only transparency changes. Because this runs every frame, changes to
        // the managers' arrays show up on the next frame without any notification.
        GetComponent<UI2DSprite>().color = (new Color(255, 255, 255, alpha));
    }
}
