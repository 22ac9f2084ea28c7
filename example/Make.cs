// The start: small helpers the scene builders use to make GameObjects the way the editor would have
// saved them in a scene or prefab (named objects under parents, components with their inspector fields,
// blank placeholder art and sound).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

static class Make
{
    /// <summary>A GameObject at a local position under parent (null: a scene root).</summary>
    public static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        GameObject go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A UI object (with a RectTransform) under parent.</summary>
    public static GameObject Ui(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 30f)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null) go.transform.SetParent(parent, false);
        RectTransform rt = (RectTransform)go.transform;
        rt.anchoredPosition = new Vector2(x, y);
        rt.sizeDelta = new Vector2(width, height);
        return go;
    }

    /// <summary>
    /// Adds a component the way a scene holds it: fields the editor serializes start as the editor
    /// leaves them (empty arrays and lists, empty strings), not null.
    /// </summary>
    public static T Add<T>(GameObject go) where T : Component
    {
        T c = go.AddComponent<T>();
        SerializedDefaults(c);
        return c;
    }

    static void SerializedDefaults(object c)
    {
        for (Type t = c.GetType(); t != null && t.Namespace == null; t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (f.IsInitOnly || f.IsNotSerialized) continue;
                if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                if (f.GetValue(c) != null) continue;
                Type ft = f.FieldType;
                if (ft == typeof(string)) f.SetValue(c, "");
                else if (ft.IsArray && ft.GetArrayRank() == 1) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
            }
        }
    }

    public static Text Text(string name, Transform parent, string text = "", float x = 0f, float y = 0f)
    {
        Text t = Ui(name, parent, x, y, 300f, 40f).AddComponent<Text>();
        t.text = text;
        return t;
    }

    public static Image Image(string name, Transform parent, float x = 0f, float y = 0f, float width = 100f, float height = 30f)
    {
        return Ui(name, parent, x, y, width, height).AddComponent<Image>();
    }

    /// <summary>A button: an Image with a child Text label and a WelnoriaButton.</summary>
    public static WelnoriaButton Button(string name, Transform parent, string label, bool menuButton, float x = 0f, float y = 0f)
    {
        Image image = Image(name, parent, x, y, 160f, 40f);
        image.color = new Color(1f, 1f, 1f, 0.5f);
        Text text = Text(name + "Text", image.transform, label);
        WelnoriaButton b = Add<WelnoriaButton>(image.gameObject);
        b.image = image;
        b.text = text;
        b.menuButton = menuButton;
        return b;
    }

    public static SpriteRenderer Sprite(GameObject go, string sprite)
    {
        SpriteRenderer r = go.AddComponent<SpriteRenderer>();
        r.sprite = Art(sprite);
        return r;
    }

    public static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    public static BoxCollider2D Box(GameObject go, float width, float height, bool trigger)
    {
        BoxCollider2D c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(width, height);
        c.isTrigger = trigger;
        return c;
    }

    public static Rigidbody2D Body(GameObject go, bool kinematic = false, float drag = 0f)
    {
        Rigidbody2D rb = go.AddComponent<Rigidbody2D>();
        rb.gravityScale = 0f;
        rb.isKinematic = kinematic;
        rb.drag = drag;
        return rb;
    }

    static readonly Dictionary<string, UnityEngine.Sprite> sprites = new Dictionary<string, UnityEngine.Sprite>();
    /// <summary>A blank placeholder sprite, one per name.</summary>
    public static UnityEngine.Sprite Art(string name)
    {
        if (!sprites.TryGetValue(name, out UnityEngine.Sprite s)) sprites[name] = s = UnityEngine.Sprite.Placeholder(name);
        return s;
    }

    public static UnityEngine.Sprite[] Arts(string name, int count)
    {
        UnityEngine.Sprite[] a = new UnityEngine.Sprite[count];
        for (int i = 0; i < count; i++) a[i] = Art(name + i);
        return a;
    }

    static readonly Dictionary<string, AudioClip> clips = new Dictionary<string, AudioClip>();
    /// <summary>A blank placeholder clip of the given length, one per name.</summary>
    public static AudioClip Clip(string name, float seconds = 0.5f)
    {
        if (!clips.TryGetValue(name, out AudioClip c)) clips[name] = c = AudioClip.Create(name, Math.Max(1, (int)(seconds * 44100)), 1, 44100, false);
        return c;
    }

    public static AudioClip[] Clips(string name, int count, float seconds = 0.5f)
    {
        AudioClip[] a = new AudioClip[count];
        for (int i = 0; i < count; i++) a[i] = Clip(name + i, seconds);
        return a;
    }
}
