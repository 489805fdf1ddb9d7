/*
 * Tracks shown UI panels in one static list shared by every subclass, so a back command reaches
 * the most recently shown panel. Show and Hide both go through the selfEnabled setter, which
 * toggles the GameObject and this component and keeps the list in step when addShowList is set.
 */
using UnityEngine;
using System.Collections.Generic;

public abstract class BaseUI : MonoBehaviour
{
    protected static List<BaseUI> _showList = new List<BaseUI>();
    public bool addShowList = true;//是否加入到堆栈里面去

    public virtual void Show()
    {
        this.selfEnabled = true;
    }

    public virtual void Hide()
    {
        this.RemoveSelf();
    }

    public virtual void RemoveSelf()
    {
        this.selfEnabled = false;
    }

    /// <summary>
    /// 本身激活状态，可以被子类继承修改
    /// </summary>
    protected virtual bool selfEnabled
    {
        get
        {
            return this.gameObject.active && enabled;
        }
        set
        {
            this.gameObject.SetActiveRecursively(value);
            this.enabled = value;
            if (addShowList)
            {
                if (value)
                {
                    // The Contains check keeps a panel from being listed twice when it is shown
                    // again.
                    if (!_showList.Contains(this))
                    {
                        _showList.Add(this);
                    }
                }
                else
                {
                    if (_showList.Contains(this))
                    {
                        _showList.Remove(this);
                    }
                }
            }
        }
    }

    //响应返回命令
    protected virtual void _OnBackCommand()
    {
        Hide();
    }

    public static void OnBackCommand()
    {
        if (_showList.Count > 0)
        {
            var ui = _showList[_showList.Count - 1];
            if (ui.selfEnabled)
            {
                ui._OnBackCommand();
            }
            else
            {
                // A panel deactivated without passing through the setter stays listed, so it is
                // dropped here and the next one is tried; e.g. with [A, B] and B inactive, B is
                // removed and then A handles the back command.
                _showList.RemoveAt(_showList.Count - 1);
                OnBackCommand();
            }
        }
    }

    /// <summary>
    /// 清理UI堆栈
    /// </summary>
    public static void ClearShowList()
    {
        _showList.Clear();
    }
}
