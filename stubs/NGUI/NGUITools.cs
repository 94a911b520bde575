// Stand-in for NGUI (UI toolkit): NGUITools helpers (AddChild, AddMissingComponent, PlaySound).
using UnityEngine;

public static class NGUITools
{
    // Global sound volume; 0 mutes every PlaySound.
    public static float soundVolume = 1f;

    // Sound is not played; an audible one is written to the log as its clip's name.
    public static void PlaySound(AudioClip clip, float volume = 1f, float pitch = 1f)
    {
        if (clip == null || volume <= 0.01f || soundVolume <= 0.01f) return;
        Debug.Log("sound: " + clip.name);
    }

    // Instantiates prefab as a child of parent, placed at the parent's origin with unit scale.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = prefab != null ? (GameObject)Object.Instantiate(prefab) : new GameObject();
        if (parent != null) go.transform.SetParent(parent.transform, false);
        go.transform.localPosition = Vector3.zero;
        go.transform.localRotation = Quaternion.identity;
        go.transform.localScale = new Vector3(1f, 1f, 1f);
        return go;
    }

    public static T AddMissingComponent<T>(GameObject go) where T : Component
    {
        T c = go.GetComponent<T>();
        if (c == null) c = go.AddComponent<T>();
        return c;
    }
}
