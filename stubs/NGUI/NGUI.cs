// Replacement for NGUI (outside code): only the members the game calls.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
    float mAlpha = 1f;
    public float alpha { get { return mAlpha; } set { mAlpha = value; } }
}

public class UILabel : UIWidget
{
    public string text = "";
}

public class UISprite : UIWidget
{
    public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite { }

public class UISpriteAnimation : MonoBehaviour
{
    int mFrame;
    public int currentFrame { get { return mFrame; } }
    public void gotoAndStop(int frame) { mFrame = frame; }
}

public class UIButton : MonoBehaviour { }

public class UISlider : MonoBehaviour { }

public class UIInput : MonoBehaviour
{
    public string text = "";
}

public class UICamera : MonoBehaviour
{
    // The collider hit by the last touch or click; the example sets it before sending OnClick.
    public static RaycastHit lastHit;
}
