/*
 * Popup base on BaseUI: Show first activates the parent object, which must exist, then runs
 * BaseUI's showing; RemoveSelf runs BaseUI's removal, then hides the optional background.
 */
using UnityEngine;

/// <summary>
/// 弹出界面基类，显示时同时显示其所在的弹出层
/// </summary>
public class BasePopupUI : BaseUI
{
    public GameObject background;//显示在弹窗后面的背景

    public bool parentEnabled
    {
        get { return transform.parent.gameObject.active; }
        set { transform.parent.gameObject.active = value; }
    }

    public override void Show()
    {
        parentEnabled = true;
        base.Show();
    }

    public override void RemoveSelf()
    {
        base.RemoveSelf();
        if (background != null)
        {
            background.active = false;
        }
    }
}
