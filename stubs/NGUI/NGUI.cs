// Stand-in for the NGUI user-interface library: widgets hold their text, colour, alpha, depth and
// sprite; buttons and toggles hold their state; UICenterOnChild centres its target; tweens hold
// from, to, duration and direction. Nothing is drawn.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UIRect : MonoBehaviour
{
    public virtual float alpha { get; set; } = 1;
}

public class UIWidget : UIRect
{
    public Color color = Color.white;
    public int depth;
    public int width = 100, height = 100;
    public override float alpha { get { return color.a; } set { color.a = value; } }
}

public class UILabel : UIWidget
{
    public enum Effect { None, Shadow, Outline, Outline8 }
    public Effect effectStyle;
    public string text = "";
    public int fontSize = 20;
}

public class UI2DSprite : UIWidget
{
    public Sprite sprite2D;
    public Sprite nextSprite;
}

public class UIPanel : UIRect
{
    public int depth;
    public int sortingOrder;
}

public class UIProgressBar : UIWidget
{
    public float value;
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public State state = State.Normal;
    public Color defaultColor = Color.white;
    public virtual bool isEnabled { get { return enabled && state != State.Disabled; } set { SetState(value ? State.Normal : State.Disabled, true); } }
    public virtual void SetState(State state, bool immediate) { this.state = state; }
}

public class UIButton : UIButtonColor
{
    public List<EventDelegate> onClick = new List<EventDelegate>();
    public string normalSprite;
    public Sprite normalSprite2D;
}

public class EventDelegate
{
    public Action callback;
    public EventDelegate(Action callback) { this.callback = callback; }
}

public class UIToggle : MonoBehaviour
{
    public int group;
    bool current;
    public bool startsActive;
    public bool value { get { return current; } set { Set(value, true); } }
    public bool isChecked { get { return current; } set { Set(value, true); } }
    public void Set(bool state, bool notify) { current = state; }
}

/// <summary>Centres a child of its own object: moves itself so the target sits at x 0.</summary>
public class UICenterOnChild : MonoBehaviour
{
    public delegate void OnCenterCallback(GameObject centeredObject);
    public OnCenterCallback onCenter;
    public GameObject centeredObject { get; private set; }

    public void CenterOn(Transform target)
    {
        if (target == null) return;
        Vector3 p = transform.localPosition;
        transform.localPosition = new Vector3(p.x - target.position.x, p.y, p.z);
        centeredObject = target.gameObject;
        if (onCenter != null) onCenter(centeredObject);
    }
    public void CenterOn(GameObject target) { if (target != null) CenterOn(target.transform); }
    public void TeleportCenterOn(Transform target) { CenterOn(target); }
    public void CenterOnPanel(Transform target) { CenterOn(target); }
    public void CenterOnPanel(GameObject target) { CenterOn(target); }

    /// <summary>Centres on the child nearest the middle, as after a drag.</summary>
    public void Recenter()
    {
        Transform nearest = null;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf && (nearest == null || Mathf.Abs(child.position.x) < Mathf.Abs(nearest.position.x))) nearest = child;
        CenterOn(nearest);
    }

    // Centres once every script has started, so that their onCenter handlers hear it.
    System.Collections.IEnumerator Start()
    {
        yield return null;
        if (centeredObject == null) Recenter();
    }

    // A finger drags the children sideways; on release the nearest one is centred.
    void Update()
    {
        if (Input.touchCount == 0) return;
        Touch t = Input.GetTouch(0);
        if (t.phase == TouchPhase.Moved) transform.localPosition += new Vector3(t.deltaPosition.x, 0, 0);
        else if (t.phase == TouchPhase.Ended) Recenter();
    }
}

public class UITweener : MonoBehaviour
{
    public float duration = 1;
    public float delay;
    public bool forward = true;
    public float tweenFactor;
    public void PlayForward() { forward = true; enabled = true; }
    public void PlayReverse() { forward = false; enabled = true; }
    public void Play(bool forward) { this.forward = forward; enabled = true; }
    public void ResetToBeginning() { tweenFactor = forward ? 0 : 1; }
    public void Toggle() { forward = !forward; enabled = true; }
}

public class TweenAlpha : UITweener
{
    public float from = 1, to = 1;
    public float value { get { return forward ? to : from; } set { to = value; } }
}
public class TweenPosition : UITweener
{
    public Vector3 from, to;
    public Vector3 value { get { return forward ? to : from; } set { to = value; } }
}
public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    public Vector3 value { get { return forward ? to : from; } set { to = value; } }
}
public class TweenTransform : UITweener
{
    public Transform from, to;
}

/// <summary>An alpha that an animation clip drives.</summary>
public class AnimatedAlpha : MonoBehaviour
{
    public float alpha = 1;
}
/// <summary>A colour that an animation clip drives.</summary>
public class AnimatedColor : MonoBehaviour
{
    public Color color = Color.white;
}

public static class NGUITools
{
    /// <summary>Both ends included.</summary>
    public static int RandomRange(int min, int max)
    {
        if (min == max) return min;
        return UnityEngine.Random.Range(min, max + 1);
    }
}
