// The start: the player's hand. A button is a scene object with a Button component naming the handler its NGUI
// onClick would run; a tile on the field gets OnMouseDown.
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>The scene's wiring of one button to its handler, as NGUI's onClick list would hold it.</summary>
public class Button : MonoBehaviour
{
    public MonoBehaviour target;
    public string method;
    /// <summary>The GameObject handed to a handler that takes one; the button itself when null.</summary>
    public GameObject argument;
}

public static class Hand
{
    public static string Tap(string name)
    {
        int index = 0;
        int hash = name.LastIndexOf('#');
        if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
        string parent = null;
        int slash = name.LastIndexOf('/');
        if (slash > 0) { parent = name.Substring(0, slash); name = name.Substring(slash + 1); }
        GameObject[] found = Engine.AllObjects().Where(g => g.name == name && g.activeInHierarchy
            && (parent == null || (g.transform.parent != null && g.transform.parent.name == parent))
            && ((g.GetComponent<Button>() != null && TextScreen.OnScreen(g.transform.position)) || (g.GetComponent<Rune>() != null && Engine.Started(g.GetComponent<Rune>())))).ToArray();
        if (found.Length <= index) return "nothing to tap named " + name;
        GameObject go = found[index];
        BoxCollider box = go.GetComponent<BoxCollider>();
        if (box != null && !box.enabled) return name + " can't be tapped now";
        Button b = go.GetComponent<Button>();
        if (b == null)
        {
            Rune r = go.GetComponent<Rune>();
            Collider2D c = go.GetComponent<Collider2D>();
            if (c != null && !c.enabled) return name + " can't be tapped now";
            Engine.Guard(() => typeof(Rune).GetMethod("OnMouseDown", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(r, null));
            return "tapped tile " + name;
        }
        MethodInfo m = b.target.GetType().GetMethod(b.method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        ParameterInfo[] ps = m.GetParameters();
        object[] args = ps.Length == 0 ? null
            : ps[0].ParameterType == typeof(Transform) ? new object[] { go.transform }
            : new object[] { b.argument != null ? b.argument : go };
        Engine.Guard(() => m.Invoke(b.target, args));
        return "tapped " + name;
    }
}
