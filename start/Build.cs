/*
 * Each helper creates a GameObject through Go, parented if a parent is given, then adds the
 * component it is named for and wires any callback. The scene builders chain these helpers to
 * assemble whole UI trees.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Small helpers for building scene objects in code, the way the scene files would hold them.
/// </summary>
static class Build
{
    public static GameObject Go(string name, Transform parent, bool active = true)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
        {
            // With false the child keeps its local position, rotation and scale instead of its
            // world ones; a null parent leaves the object at the scene root.
            go.transform.SetParent(parent, false);
        }
        go.SetActive(active);
        return go;
    }

    public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
    {
        return Go(name, parent, active).AddComponent<T>();
    }

    public static Text Txt(string name, Transform parent, string text = "")
    {
        Text t = Add<Text>(name, parent);
        t.text = text;
        return t;
    }

    public static Button Btn(string name, Transform parent, UnityAction onClick = null, bool active = true)
    {
        GameObject go = Go(name, parent, active);
        go.AddComponent<Image>();
        Button button = go.AddComponent<Button>();
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    public static Toggle Tgl(string name, Transform parent, UnityAction onChange = null, bool isOn = false)
    {
        Toggle toggle = Add<Toggle>(name, parent);
        // isOn is set before the listener is added, so the starting value never runs onChange.
        toggle.isOn = isOn;
        if (onChange != null)
        {
            // The new bool value is dropped, so onChange is called with no arguments on each
            // change.
            toggle.onValueChanged.AddListener(on => onChange());
        }
        return toggle;
    }

    public static InputField Field(string name, Transform parent)
    {
        return Add<InputField>(name, parent);
    }

    /// <summary>A panel holding a Text at child 0, as the message boxes have.</summary>
    public static GameObject Box(string name, Transform parent, string text = "", bool active = false)
    {
        GameObject box = Go(name, parent, active);
        Txt("Msg", box.transform, text);
        return box;
    }
}
