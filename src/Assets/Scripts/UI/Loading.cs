/*
 * Loading popup, kept out of the back list, that shows itself, starts an async level load and
 * displays progress as a whole percentage each frame.
 */
using UnityEngine;
using IceEngine.Core;
using IceEngine.Utils;

public class Loading : BasePopupUI
{
    UILabel num;
    const string MAX_PROGRESS = "100%";

    private void Awake()
    {
        // Stays disabled until Load finds the label, because Update reads num.
        enabled = false;
        addShowList = false;
    }

    public void Load(string level)
    {
        Show();
        IceEngineCore.InitBehaviour(this);
        num = transform.FindChild("Num").GetComponent<UILabel>();
        enabled = true;
        AsyncUtil.AsyncLoadLevel(level);
    }

    void Update()
    {
        num.text = string.Format("{0}%", (int)(AsyncUtil.async.progress * 100));
    }
}
