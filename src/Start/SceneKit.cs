// Start code: the few helpers the scene builders share (objects, UI pieces, camera, the campaign
// managers and the transition cover that more than one scene holds).
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static class SceneKit
{
    // A plain object under parent (if any), its components added after it is parented, so a
    // prefab part under the inactive "Prefabs" root never wakes.
    public static GameObject Obj(string name, Transform parent, params System.Type[] components)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            go.transform.parent = parent;
            go.transform.localPosition = Vector3.zero;
        }
        for (int i = 0; i < components.Length; i++)
        {
            go.AddComponent(components[i]);
        }
        return go;
    }

    // A UI object (RectTransform) at a screen position in pixels.
    public static GameObject UiObj(string name, Transform parent, float x = 540f, float y = 960f)
    {
        GameObject go = new GameObject(name, typeof(RectTransform));
        if (parent != null)
        {
            go.transform.parent = parent;
        }
        go.transform.position = new Vector3(x, y, 0f);
        return go;
    }

    public static Button MakeButton(string name, Transform parent, UnityAction onClick)
    {
        GameObject go = UiObj(name, parent);
        go.AddComponent<Image>();
        Button b = go.AddComponent<Button>();
        if (onClick != null)
        {
            b.onClick.AddListener(onClick);
        }
        return b;
    }

    public static Text MakeText(string name, Transform parent, string content = "")
    {
        Text t = UiObj(name, parent).AddComponent<Text>();
        t.text = content;
        return t;
    }

    public static Image MakeImage(string name, Transform parent, Sprite sprite)
    {
        Image im = UiObj(name, parent).AddComponent<Image>();
        im.sprite = sprite;
        return im;
    }

    public static Camera MakeCamera(float size)
    {
        GameObject go = new GameObject("Main Camera");
        go.tag = "MainCamera";
        go.transform.position = new Vector3(0f, 0f, -10f);
        Camera cam = go.AddComponent<Camera>();
        cam.orthographic = true;
        cam.orthographicSize = size;
        return cam;
    }

    // The full-screen cover TransitionBlit fades; it starts shown, as each scene opens covered.
    public static TransitionBlit MakeTransition(Transform canvas)
    {
        Image cover = MakeImage("Transition", canvas, Assets.cover);
        TransitionBlit tb = new GameObject("TransitionBlit").AddComponent<TransitionBlit>();
        tb.cover = cover;
        tb.transitionTime = 0.5f;
        return tb;
    }

    // The three campaign managers and their manager. Each one's animator reports it has entered
    // the screen (what the entry clip's event did) and shows or hides its portrait.
    public static CampaignManagerManagerManager MakeManagers(Transform canvas)
    {
        GameObject root = UiObj("Campaign", canvas);
        CampaignManagerManagerManager cmmm = root.AddComponent<CampaignManagerManagerManager>();
        cmmm.redManagerManager = MakeManager("RedManager", "RedBoss", Assets.redFace, Assets.redVoice, new Color(0.8f, 0.1f, 0.1f), root.transform);
        cmmm.blueManagerManager = MakeManager("BlueManager", "BlueBoss", Assets.blueFace, Assets.blueVoice, new Color(0.1f, 0.2f, 0.8f), root.transform);
        cmmm.spyManager = MakeManager("SpyManager", "Spy", Assets.spyFace, Assets.spyVoice, new Color(0.2f, 0.2f, 0.2f), root.transform);
        return cmmm;
    }

    static CampaignManagerManager MakeManager(string name, string faceName, Sprite face, AudioClip[] voice, Color textCol, Transform parent)
    {
        GameObject go = UiObj(name, parent);
        Animator anim = go.AddComponent<Animator>();
        CampaignManagerManager cmm = go.AddComponent<CampaignManagerManager>();
        cmm.myVoice = voice;
        cmm.myTextCol = textCol;

        Image portrait = MakeImage(faceName, go.transform, face);
        portrait.gameObject.SetActive(false);
        AnimatorEffects fx = go.AddComponent<AnimatorEffects>();
        fx.parts = new GameObject[] { portrait.gameObject };

        anim.AddEvent("OnScreen", true, "ShowPart", 0f, faceName);
        anim.AddEvent("OnScreen", true, "EnteredScreen", 0.3f);
        anim.AddEvent("OnScreen", false, "HidePart", 0f, faceName);
        anim.AddEvent("Double", true, "ShowPart", 0f, faceName);
        anim.AddEvent("Double", true, "EnteredScreen");
        anim.AddEvent("Double", false, "HidePart", 0f, faceName);
        return cmm;
    }
}

// What the animation clips did to the objects around an Animator: move parts on or off screen
// and swap a picture. Its methods are sent by the animator's events (see Animator.AddEvent).
public class AnimatorEffects : MonoBehaviour
{
    public GameObject[] parts;
    public GameObject[] hideOnStart;
    public Image image;
    public Sprite[] sprites;

    void Start()
    {
        for (int i = 0; i < hideOnStart.Length; i++)
        {
            hideOnStart[i].SetActive(false);
        }
    }

    public void ShowPart(string partName)
    {
        SetPart(partName, true);
    }

    public void HidePart(string partName)
    {
        SetPart(partName, false);
    }

    public void ShowSprite(string spriteName)
    {
        for (int i = 0; i < sprites.Length; i++)
        {
            if (sprites[i].name == spriteName)
            {
                image.sprite = sprites[i];
            }
        }
    }

    void SetPart(string partName, bool show)
    {
        for (int i = 0; i < parts.Length; i++)
        {
            if (parts[i] != null && parts[i].name == partName)
            {
                parts[i].SetActive(show);
            }
        }
    }
}
