// Stand-in for the NGUI interface kit: widgets keep their values (nothing is drawn), and UICamera
// delivers the player's clicks as NGUI's event system would.
using UnityEngine;

public class UILabel : MonoBehaviour
{
    public string text = "";
}

public class UISprite : MonoBehaviour
{
    public float alpha = 1;
    public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite { }

public class UISlider : MonoBehaviour
{
    public float sliderValue;
}

public class UIButton : MonoBehaviour { }

public class UISpriteAnimation : MonoBehaviour
{
    public int currentFrame { get; private set; }
    public void gotoAndStop(int frame) { currentFrame = frame; }
}

public class UIInput : MonoBehaviour
{
    /// <summary>The field the last click selected; typed text goes there.</summary>
    public static UIInput selected;
    public string text = "";
}

public class UICamera : MonoBehaviour
{
    public static RaycastHit lastHit;

    /// <summary>Clicks the active object of that name: a UIInput on it is selected (OnStartEnter goes up
    /// its parents), and OnClick goes to the nearest object, from it up its parents, that has one.
    /// An inactive object, or one without an enabled collider, takes no click.</summary>
    public static bool Click(string name)
    {
        var g = GameObject.Find(name);
        var collider = g == null ? null : g.GetComponent<Collider>();
        if (collider == null || !collider.enabled) return false;
        lastHit = new RaycastHit { collider = collider, point = g.transform.position };
        var input = g.GetComponent<UIInput>();
        if (input != null)
        {
            UIInput.selected = input;
            for (var t = g.transform; t != null; t = t.parent)
                foreach (var c in t.gameObject.components.ToArray()) Engine.Send(c, "OnStartEnter");
        }
        for (var t = g.transform; t != null; t = t.parent)
        {
            bool handled = false;
            foreach (var c in t.gameObject.components.ToArray()) handled |= Engine.Send(c, "OnClick");
            if (handled) break;
        }
        return true;
    }
}
