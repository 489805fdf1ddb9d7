/*
 * Help screen that fills its gold label and sound button from LocalDB when shown, and returns to
 * the main menu through either the back button or the back command.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class HelpDlg : BaseUI
{
    private UILabel gold;

    private void OnClick()
    {
        IFacade fac = Facade.Instance;
        fac.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        // Only an object named "backBtn" reacts; any other click just plays the sound.
        var btnName = UICamera.lastHit.collider.gameObject;
        if (btnName.name.Equals("backBtn"))
        {
            fac.SendNotification(Notifications.SHOW_MAIN);
            Hide();
        }
    }

    protected override void _OnBackCommand()
    {
        base._OnBackCommand();
        Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
    }

    public override void Show()
    {
        var trans = transform;
        // The label is looked up on every Show and holds "0" while base.Show runs; it gets the
        // stored gold afterwards.
        gold = trans.FindChild("gold").GetComponent<UILabel>();
        gold.text = "0";
        base.Show();
        gold.text = LocalDB.gold.ToString();
        transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff;
    }
}
