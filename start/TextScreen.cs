// The start: the screen printed as text. Rendering is not rebuilt; this lists what a player would see: the
// visible interface's labels, sprites and buttons, the tiles on the field, the bar and the totals.
using System.Linq;
using System.Text;
using UnityEngine;

public static class TextScreen
{
    /// <summary>On screen: within the 1080 x 1920 view around UI Root's centre (a margin for half-hidden ones).</summary>
    public static bool OnScreen(Vector3 p) { return Mathf.Abs(p.x) < 640f && Mathf.Abs(p.y) < 1100f; }

    static float Alpha(GameObject g)
    {
        float a = 1f;
        for (Transform t = g.transform; t != null; t = t.parent)
        {
            UIWidget w = t.GetComponents<UIWidget>().FirstOrDefault();
            UIPanel p = t.GetComponents<UIPanel>().FirstOrDefault();
            if (w != null) a *= w.alpha;
            if (p != null) a *= p.alpha;
        }
        return a;
    }

    public static string Text()
    {
        StringBuilder sb = new StringBuilder("== screen ==\n");
        GameObject ui = GameObject.Find("UI Root");
        foreach (GameObject g in ui.GetComponentsInChildren<Transform>().Select(t => t.gameObject))
        {
            if (g == ui || !OnScreen(g.transform.position)) continue;
            bool visible = Alpha(g) > 0.01f;
            UILabel label = g.GetComponents<UILabel>().FirstOrDefault();
            UISprite sprite = g.GetComponents<UISprite>().FirstOrDefault();
            UI2DSprite sprite2D = g.GetComponents<UI2DSprite>().FirstOrDefault();
            Button button = g.GetComponents<Button>().FirstOrDefault();
            string line = "";
            if (button != null)
            {
                BoxCollider box = g.GetComponents<BoxCollider>().FirstOrDefault();
                line += "[" + g.name + (box != null && !box.enabled ? " (off)" : "") + "]";
            }
            if (visible && label != null && label.text != "") line += " " + g.name + ": \"" + label.text.Replace("\n", "\\n") + "\"";
            if (visible && sprite != null && sprite.spriteName != "") line += " " + g.name + " <" + sprite.spriteName + ">";
            if (visible && sprite2D != null && sprite2D.sprite2D != null) line += " " + g.name + " <" + sprite2D.sprite2D.name + ">";
            if (line != "") sb.Append(Path(g)).Append(' ').Append(line.Trim()).Append('\n');
        }
        gameManager gm = GameObject.Find("GameManager").GetComponent<gameManager>();
        GameObject bar = GameObject.Find("Bar");
        var tiles = GameObject.FindGameObjectsWithTag("Rune").Concat(GameObject.FindGameObjectsWithTag("RuneSpecial"))
            .Where(t => t.GetComponent<Rune>() != null).OrderBy(t => t.transform.position.x).ThenByDescending(t => t.transform.position.y).ToList();
        if (tiles.Count > 0 || gm.spawnr.started)
        {
            sb.Append("field: bar y=").Append(bar.transform.position.y.ToString("F2"))
              .Append(" top=").Append(gm.topBalance).Append(" bottom=").Append(gm.bottomBalance)
              .Append(" score=").Append(gm.spawnr.finalScore).Append('\n');
            sb.Append("  lines top=").Append(gm.spawnr._lineTop.position.y.ToString("F2"))
              .Append(" bottom=").Append(gm.spawnr._lineBottom.position.y.ToString("F2")).Append('\n');
            foreach (GameObject t in tiles)
                sb.Append("  tile ").Append(t.name).Append(" at (").Append(t.transform.position.x.ToString("F2")).Append(", ")
                  .Append(t.transform.position.y.ToString("F2")).Append(")").Append(Look(t)).Append('\n');
        }
        // In customization, what the choices look like: the camera's background, the skin, the bar's colour and effect.
        GameObject custom = GameObject.Find("_customizationPanel");
        if (custom != null && OnScreen(custom.transform.position))
        {
            Material effect = gm._bar._particleSystem.GetComponent<ParticleSystemRenderer>().sharedMaterial;
            Sprite skin = gm.smanager._barSprite.sprite;
            sb.Append("look: background ").Append(Camera.main.backgroundColor).Append(" skin ").Append(skin != null ? skin.name : "none")
              .Append(", bar ").Append(gm._bar._barLine.color).Append(" effect ").Append(effect != null ? effect.name : "none").Append('\n');
        }
        return sb.ToString();
    }

    /// <summary>How a tile looks when not plain: its sprite when it is not the tile's own, its material when not the
    /// default one, red (lost), dimmed, hidden from view, and what covers it (hidden, present, ice, lotto).</summary>
    static string Look(GameObject t)
    {
        SpriteRenderer sr = t.GetComponent<SpriteRenderer>();
        string look = "";
        if (sr.sprite != null && !sr.sprite.name.EndsWith("_" + t.name)) look += " <" + sr.sprite.name + ">";
        string material = sr.sharedMaterial != null ? sr.sharedMaterial.name.Replace(" (Instance)", "") : "";
        if (material != "" && material != "SpritesDefault") look += " (" + material + ")";
        if (sr.color == Color.red) look += " red";
        if (sr.color.a < 1f) look += " dim";
        if (!sr.enabled) look += " unseen";
        foreach (Transform c in t.GetComponentsInChildren<Transform>())
            if (c != t.transform) look += " [" + c.name.Replace("(Clone)", "") + "]";
        return look;
    }

    static string Path(GameObject g)
    {
        string p = g.transform.parent != null && g.transform.parent.name != "UI Root" ? g.transform.parent.name + "/" : "";
        return p + g.name;
    }
}
