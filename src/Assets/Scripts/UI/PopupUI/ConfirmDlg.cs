/*
 * Base confirm popup. ShowOn remembers a parent object, turns off every BoxCollider beneath it so
 * its buttons cannot be clicked, and drops in from local y 1200. Hide slides back up and then
 * calls RemoveSelf, which turns those colliders back on and forgets the parent. Subclasses fill in
 * OnConfirm, while cancel just hides.
 */
using UnityEngine;
using IceEngine.Patterns;

public class ConfirmDlg : BasePopupUI
{
    private GameObject parent;

    public virtual void ShowOn(GameObject parent)
    {
        Show();
        this.parent = parent;
        // This runs after parent is assigned, so it can find that parent's colliders.
        SetParentBtnEnabled(false);
        transform.localPosition = new Vector3(0, 1200, -1);
        Go.to(transform, 0.3f, new GoTweenConfig()
            .localPosition(new Vector3(0, 0, -1))
            .setEaseType(GoEaseType.BackOut)
        );
    }

    public override void Hide()
    {
        Go.to(transform, 0.2f, new GoTweenConfig()
            .localPosition(new Vector3(0, 1200, -1))
            .onComplete(delegate(AbstractGoTween c)
            {
                RemoveSelf();
            })
        );
    }

    public virtual void OnBtnClick()
    {
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        var name = UICamera.lastHit.collider.gameObject.name;
        switch (name)
        {
            case "confirmBtn":
                OnConfirm();
                break;
            case "cancelBtn":
                OnCancel();
                break;
        }
    }

    private void SetParentBtnEnabled(bool value)
    {
        // With no parent there is nothing to toggle.
        if (this.parent == null) return;
        var colliders = this.parent.GetComponentsInChildren<BoxCollider>();
        foreach (var c in colliders)
        {
            c.enabled = value;
        }
    }

    public override void RemoveSelf()
    {
        base.RemoveSelf();
        SetParentBtnEnabled(true);
        // Clearing parent after re-enabling means a later RemoveSelf call leaves the old parent's
        // colliders alone.
        parent = null;
    }

    /// <summary>
    /// 确认事件
    /// </summary>
    protected virtual void OnConfirm() { }

    /// <summary>
    /// 取消事件
    /// </summary>
    protected virtual void OnCancel()
    {
        Hide();
    }
}
