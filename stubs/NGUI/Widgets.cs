// Stand-in for NGUI (UI toolkit): widgets, panel, grid, scroll view, centre-on-child and progress bar.
// Widgets only hold their values; nothing is drawn (the start prints them as text).
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    public Color color = new Color(1f, 1f, 1f, 1f);

    public float alpha
    {
        get { return color.a; }
        set { Color c = color; c.a = value; color = c; }
    }

    // Anchoring is not modelled: nothing is drawn, and nothing reads where a widget is anchored.
    public void SetAnchor(GameObject go, int left, int bottom, int right, int top)
    {
    }
}

public class UILabel : UIWidget
{
    public string text = "";
}

// Shared by both sprite kinds: the filled part, 0..1 (clamped).
public class UIBasicSprite : UIWidget
{
    private float mFill = 1f;
    public float fillAmount
    {
        get { return mFill; }
        set { mFill = Mathf.Clamp01(value); }
    }
}

public class UISprite : UIBasicSprite
{
    public string spriteName = "";
}

public class UI2DSprite : UIBasicSprite
{
    public Sprite sprite2D;
    public Material material;
}

public static class UIDrawCall
{
    public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
    public float alpha = 1f;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
}

// Dragging is not simulated; the scripts only switch it on and off (enabled).
public class UIScrollView : MonoBehaviour
{
}

public class UIProgressBar : MonoBehaviour
{
    // 0 or 1 = continuous; otherwise the value snaps to that many evenly spaced steps.
    public int numberOfSteps;
    private float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            mValue = v;
        }
    }
}

public class UIGrid : MonoBehaviour
{
    public enum Arrangement { Horizontal, Vertical }
    public Arrangement arrangement = Arrangement.Horizontal;
    public float cellWidth = 200f;
    public float cellHeight = 200f;

    public Transform GetChild(int index)
    {
        return transform.GetChild(index);
    }

    // Lays the active children out in order on one line: along x (Horizontal) or down (Vertical).
    public void Reposition()
    {
        var items = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            Transform t = transform.GetChild(i);
            if (t.gameObject.activeSelf) items.Add(t);
        }
        for (int i = 0; i < items.Count; i++)
        {
            int x = arrangement == Arrangement.Horizontal ? i : 0;
            int y = arrangement == Arrangement.Horizontal ? 0 : i;
            float z = items[i].localPosition.z;
            items[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, z);
        }
    }
}

public class UICenterOnChild : MonoBehaviour
{
    // The child the picker is centred on (null while nothing is centred).
    public GameObject centeredObject;

    public void CenterOn(Transform target)
    {
        centeredObject = target != null ? target.gameObject : null;
        // As NGUI springs the scroll view: the grid moves so the target sits at the centre of the view.
        if (target == null || target == transform || !target.IsChildOf(transform)) return;
        Vector3 centre = transform.parent != null ? transform.parent.position : Vector3.zero;
        transform.position += new Vector3(centre.x - target.position.x, centre.y - target.position.y, 0f);
    }
}
