using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers the scene builders use to make objects the way a Unity scene file would hold
/// them. Art is blank placeholder sprites of a size (pixels, 100 to a world unit).
/// </summary>
public static class SceneKit
{
    public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static GameObject Inactive(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    /// <summary>A blank placeholder sprite, width and height in world units.</summary>
    public static Sprite Blank(string name, float width = 1, float height = 1)
    {
        var tex = new Texture2D((int)(width * 100), (int)(height * 100)) { name = name };
        return Sprite.Create(tex, new Rect(0, 0, width * 100, height * 100), new Vector2(0.5f, 0.5f));
    }

    public static SpriteRenderer Spr(string name, Transform parent, float x, float y, float width, float height, float z = 0)
    {
        var r = Add<SpriteRenderer>(Obj(name, parent, x, y, z));
        r.sprite = Blank(name, width, height);
        return r;
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        var t = Add<Text>(Obj(name, parent));
        t.text = text;
        return t;
    }

    public static Image Img(string name, Transform parent, Sprite sprite = null)
    {
        var i = Add<Image>(Obj(name, parent));
        i.sprite = sprite;
        return i;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        var go = Obj(name, parent);
        Add<Image>(go);
        var b = Add<Button>(go);
        if (onClick != null) b.onClick.AddListener(onClick);
        return b;
    }

    public static AudioSource Sound(GameObject go, string clip = null)
    {
        var s = Add<AudioSource>(go);
        if (clip != null) s.clip = new AudioClip { name = clip };
        return s;
    }

    public static AudioClip Clip(string name) => new AudioClip { name = name };

    public static BoxCollider Box(GameObject go, float width, float height)
    {
        var b = Add<BoxCollider>(go);
        b.size = new Vector3(width, height, 1);
        return b;
    }

    /// <summary>The orthographic main camera, 5 units half-height, looking from z -10.</summary>
    public static Camera MainCamera(float y = 0)
    {
        var go = Obj("Main Camera", null, 0, y, -10);
        go.tag = "MainCamera";
        return Add<Camera>(go);
    }
}
