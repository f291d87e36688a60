// Stand-in for the IceEngine framework's behaviours: BaseUI and BasePopupUI (show, hide and detach
// interface parts), IceAudio (keeps what plays; no sound output), IceTimer, and the item container
// that orders its rows.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BaseUI : MonoBehaviour
{
    static readonly List<BaseUI> showList = new List<BaseUI>();
    public bool addShowList = true;
    /// <summary>Where RemoveSelf took the UI from; Show puts it back there.</summary>
    protected Transform home;

    public static void ClearShowList() { showList.Clear(); }

    protected virtual bool selfEnabled { get { return enabled; } set { enabled = value; } }

    public bool parentEnabled
    {
        get { return transform.parent != null && transform.parent.gameObject.activeSelf; }
        set { transform.parent.gameObject.SetActive(value); }
    }

    public virtual void Show()
    {
        if (home != null) transform.parent = home;
        home = null;
        gameObject.SetActive(true);
        selfEnabled = true;
        if (addShowList && !showList.Contains(this)) showList.Add(this);
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        selfEnabled = false;
        showList.Remove(this);
    }

    /// <summary>Detaches the UI from the tree, inactive, until Show.</summary>
    public virtual void RemoveSelf()
    {
        if (transform.parent != null) home = transform.parent;
        gameObject.SetActive(false);
        transform.parent = null;
    }
}

/// <summary>Shows itself in a popup layer of its own, under its original parent, with a blank background.</summary>
public class BasePopupUI : BaseUI
{
    public GameObject background;
    GameObject layer;

    void MakeLayer()
    {
        if (layer != null) return;
        layer = new GameObject("PopupLayer");
        layer.SetActive(false);
        layer.transform.parent = home ?? transform.parent;
        background = new GameObject("background");
        background.transform.parent = layer.transform;
        if (home != null) home = layer.transform;
        else transform.parent = layer.transform;
    }

    public override void RemoveSelf()
    {
        MakeLayer();
        base.RemoveSelf();
    }

    public override void Show()
    {
        MakeLayer();
        layer.SetActive(true);
        background.SetActive(true);
        base.Show();
    }

    public override void Hide()
    {
        base.Hide();
        background.SetActive(false);
    }
}

public class IceAudio : MonoBehaviour
{
    bool soundOff;
    /// <summary>Every sound started, in order.</summary>
    public readonly List<int> played = new List<int>();
    public readonly HashSet<int> looping = new HashSet<int>();

    /// <summary>While on, nothing plays.</summary>
    public bool SoundOff
    {
        get { return soundOff; }
        set
        {
            soundOff = value;
            if (value) looping.Clear();
        }
    }

    public void Play(int id, bool loop = false, float volume = 1)
    {
        if (soundOff) return;
        played.Add(id);
        if (loop) looping.Add(id);
    }

    public void Stop(int id) { looping.Remove(id); }
    public void ResumeAll() { }
}

public class IceTimer
{
    static readonly List<IceTimer> timers = new List<IceTimer>();
    float interval, elapsed;
    int repeat, count;
    Action onTick, onComplete;
    bool ignoreTimeScale;

    static IceTimer() { Engine.tickers.Add(() => timers.ToList().ForEach(t => t.Tick())); }

    /// <summary>Ticks every interval seconds, repeat times (0 or less: forever), then completes.</summary>
    public static IceTimer Start(float interval, int repeat, Action onTick, Action onComplete, bool ignoreTimeScale = false)
    {
        var t = new IceTimer { interval = interval, repeat = repeat, onTick = onTick, onComplete = onComplete, ignoreTimeScale = ignoreTimeScale };
        timers.Add(t);
        return t;
    }

    void Tick()
    {
        elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
        while (elapsed >= interval && timers.Contains(this))
        {
            elapsed -= interval;
            if (onTick != null) onTick();
            if (++count != repeat) continue;
            timers.Remove(this);
            if (onComplete != null) onComplete();
        }
    }
}

public class IceMoveItem
{
    public Transform Trans;
    public IceMoveItem Next;
}

public class IceMoveItemList
{
    public IceMoveItem First;
}

public class IceItemContainer : MonoBehaviour
{
    public float cellHeight = 60;
    public IceMoveItemList MoveItem = new IceMoveItemList();

    /// <summary>Orders the children by name, one cell apart, and links them in that order.</summary>
    public void Reposition()
    {
        IceMoveItem last = null;
        MoveItem.First = null;
        int i = 0;
        foreach (var t in transform.children.OrderBy(c => c.name, StringComparer.Ordinal))
        {
            t.localPosition = new Vector3(0, -cellHeight * i++, 0);
            var item = new IceMoveItem { Trans = t };
            if (last == null) MoveItem.First = item;
            else last.Next = item;
            last = item;
        }
    }
}
