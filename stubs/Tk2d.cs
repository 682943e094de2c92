// Stand-in for 2D Toolkit (tk2d): sprites, the sprite animator, scrollable areas and UI items. Nothing
// is drawn; the host clicks, presses and releases UI items in place of touches.
using System;
using UnityEngine;

/// <summary>SetSprite keeps the sprite id.</summary>
public class tk2dSprite : MonoBehaviour
{
    public int spriteId;
    public Color color = Color.white;
    public int SortingOrder;

    public void SetSprite(int newSpriteId)
    {
        spriteId = newSpriteId;
    }
}

/// <summary>A clip plays until stopped; no frames are drawn.</summary>
public class tk2dSpriteAnimator : MonoBehaviour
{
    public bool Playing { get; private set; }

    public tk2dSprite Sprite => GetComponent<tk2dSprite>();

    public void Play(string clipName)
    {
        Playing = true;
    }

    public void Stop()
    {
        Playing = false;
    }

    public void StopAndResetFrame()
    {
        Playing = false;
    }

    public void SetFrame(int frame)
    {
    }
}

/// <summary>SetScrollPercentWithoutEvent keeps the percent in Value.</summary>
public class tk2dUIScrollableArea : MonoBehaviour
{
    public float VisibleAreaLength;
    public float Value;

    public void SetScrollPercentWithoutEvent(float percent)
    {
        Value = percent;
    }
}

/// <summary>
/// A touchable item. The host wires its handlers and simulates touches; nothing happens while the
/// item's object is inactive or its BoxCollider is disabled.
/// </summary>
public class tk2dUIItem : MonoBehaviour
{
    public event Action OnClick;
    public event Action OnDown;
    public event Action OnUp;
    public event Action<tk2dUIItem> OnClickUIItem;

    private bool Touchable
    {
        get
        {
            BoxCollider box = GetComponent<BoxCollider>();
            return gameObject.activeInHierarchy && (box == null || box.enabled);
        }
    }

    public bool SimulateClick()
    {
        if (!Touchable)
            return false;
        OnClick?.Invoke();
        OnClickUIItem?.Invoke(this);
        return true;
    }

    /// <summary>A touch: the press, the release, then the click.</summary>
    public bool SimulateTap()
    {
        return SimulateDown() && SimulateUp() && SimulateClick();
    }

    public bool SimulateDown()
    {
        if (!Touchable)
            return false;
        OnDown?.Invoke();
        return true;
    }

    public bool SimulateUp()
    {
        if (!Touchable)
            return false;
        OnUp?.Invoke();
        return true;
    }
}
