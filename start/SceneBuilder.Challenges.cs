// The start: scene1's challenges (static levels) and their pre-built fields, in its plainest working form. Panels rest where the scripts' own tweens send them
// when hidden; buttons carry the handler their NGUI onClick would run.
using System.Linq;
using UnityEngine;

public static partial class SceneBuilder
{
    static void BuildChallenges()
    {
        GameObject panel = gm._challengesPanel = O("_challengesPanel", ui, 1080, 0);
        gm._challengesContainer = O("_challengesContainer", bottom, 0, -400);
        lm.statics = Enumerable.Range(0, 16).Select(i =>
        {
            GameObject t = Btn(i.ToString(), panel, gm, "StartStaticGame");
            Spr("0i", t, "challenge_" + i);
            foreach (string n in new[] { "01", "02", "03", "04" }) Spr(n, t);
            Spr("lockedText", t, "padlock");
            return t.transform;
        }).ToArray();
        int[] sums = new int[16];
        gm._staticLevels = Enumerable.Range(0, 16).Select(i =>
        {
            GameObject level = Prefab("challenge" + i);
            // Two to four columns of tiles (the spawner's columns), each column a pair of equal numbers resting above and below the bar: tapping a
            // pair in turn balances the totals again.
            int cols = 2 + i % 3, sum = 0;
            for (int c = 0; c < cols; c++)
            {
                int v = 1 + (i + c * 3) % 9;
                sum += 2 * v;
                StaticTile(level, v.ToString(), -2f + c * 4f / 3f, 0.45f, 1f);
                StaticTile(level, v.ToString(), -2f + c * 4f / 3f, -0.45f, -1f);
            }
            // Challenge 3 also holds a star (110) and a pair of bombs in its free columns; the bombs, one above and one
            // below the bar, go off together and push the bar both ways.
            if (i == 3)
            {
                StaticTile(level, "110", 2f / 3f, 0.45f, 1f);
                StaticTile(level, "103", 2f, 0.45f, 1f);
                StaticTile(level, "114", 2f, -0.45f, -1f);
            }
            sums[i] = sum;
            return level;
        }).ToArray();
        // Stars: one for clearing the field, two and three for points over it from balance hits and the time bonus
        // (both worth the challenge number per hit or per second left of the first ten).
        lm.staticLevelMaxPoints = sums;
        lm.staticLevel1StarPoints = sums;
        lm.staticLevel2StarPoints = sums.Select((s, i) => s + 3 * (i + 1)).ToArray();
        lm.staticLevel3StarPoints = sums.Select((s, i) => s + 6 * (i + 1)).ToArray();
        // The challenge summary's time bonus.
        gm._timeBonusLabel = Label("_timeBonusLabel", gm.summaryScreenStatic);
    }

    static void StaticTile(GameObject level, string name, float x, float y, float gravity)
    {
        Transform prefab = sp.Numbers.Concat(sp.SpecialNumbers).Concat(bombs.Values).First(n => n.name == name);
        GameObject t = Object.Instantiate(prefab.gameObject);
        t.name = name;
        t.transform.SetParent(level.transform, false);
        t.transform.localPosition = new Vector3(x, y, 0);
        Object.DestroyImmediate(t.GetComponent<BoxCollider2D>());
        t.AddComponent<PolygonCollider2D>().points = new[] { new Vector2(-0.6f, -0.35f), new Vector2(0.6f, -0.35f), new Vector2(0.6f, 0.35f), new Vector2(-0.6f, 0.35f) };
        t.GetComponent<Rigidbody2D>().gravityScale = gravity;
        t.SetActive(false);
    }
}
