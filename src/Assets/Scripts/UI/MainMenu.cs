/*
 * Main menu screen. Start sets things up: it initializes LocalDB, clears the UI show list, hooks
 * the free-coin reward, registers the UI mediator, removes the "free" button when no free coins
 * are offered, caches the menu buttons and then calls Show. Show slides the buttons in, restarts
 * the banner ad and syncs the sound button with LocalDB. OnClick maps button names to
 * notifications and hides the menu when another screen takes over, and FixedUpdate spins wheel
 * whenever it is assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class MainMenu : BaseUI
{
    string[] btnNames = new string[] { "play", "help", "more", "rate" };
    private List<Transform> btns;
    private Transform wheel;
    /// <summary>
    /// -30 degrees on z are added on every fixed step, so the spin speed follows the fixed
    /// timestep; at 50 steps per second that is 1500 degrees per second.
    /// </summary>
    Vector3 rotate = new Vector3(0, 0, -30f);
    void FixedUpdate()
    {
        if (wheel != null)
        {
            wheel.localEulerAngles += rotate;
        }
    }

    static void GetFreeCoin(int gold)
    {
        // Only a positive amount is added, saved right away and announced with a toast; zero or
        // negative amounts are ignored.
        if (gold > 0)
        {
            LocalDB.gold += gold;
            LocalDB.save();
            TaltetixFacade.Instance.Toast("You have got $" + gold + ".");
        }
    }

    private void Start()
    {
        LocalDB.Init();
        BaseUI.ClearShowList();
        if (TaltetixFacade.Instance.HasFreeCoin())
        {
            // Removing before adding keeps a single subscription on the static event even if Start
            // runs again. This works because GetFreeCoin is static, so both delegates match.
            FacadeListener.GetFreeGoldSuccessEvent -= GetFreeCoin;
            FacadeListener.GetFreeGoldSuccessEvent += GetFreeCoin;
        }
        Facade.Instance.RegisterMediator(new UIMediator());
        Application.targetFrameRate = 60;
        if (TaltetixFacade.Instance.HasFreeCoin() == false)
        {
            var btn = transform.FindChild("free");
            if (btn != null)
            {
                 Destroy(btn.gameObject);
            }
        }
        // The list follows the order of btnNames, and each name must exist as a child because
        // showBtns reads its position.
        if (btns == null)
        {
            var trans = transform;
            btns = new List<Transform>();
            foreach (var name in btnNames)
            {
                btns.Add(trans.FindChild(name));
            }
        }
        this.Show();
    }

    protected override void _OnBackCommand()
    {
        Facade.Instance.SendNotification(Notifications.SHOW_EXIT);
    }

    public void ShowBanner()
    {
        // The banner is hidden at once and shown again from the IceTimer callback, so every call
        // restarts it.
        TaltetixFacade.Instance.HideAd(AD_MODE.BANNER_AD);
        IceTimer.Start(2f, 1, null, () =>
            {
                TaltetixFacade.Instance.ShowAd(AD_MODE.BANNER_AD, AD_POS.MAIN_BANNER);
            });
    }

    public override void Show()
    {
        base.Show();
        this.showBtns();
        this.ShowBanner();
        transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff;
    }

    private void OnClick()
    {
        IFacade fac = Facade.Instance;
        fac.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        var btnName = UICamera.lastHit.collider.gameObject;
        // "play" keeps a banner going, while "help" and "rank" hide it; "more" and "rate" leave
        // the menu on screen.
        switch (btnName.name)
        {
            case "play":
                {
                    fac.SendNotification(Notifications.SHOW_SELECT_CAR);
                    this.ShowBanner();
                    Hide();

                } break;
            case "help":
                {
                    fac.SendNotification(Notifications.SHOW_HELP);
                    TaltetixFacade.Instance.HideAd(AD_MODE.BANNER_AD);
                    Hide();
                } break;
            case "more":
                {
                    TaltetixFacade.Instance.ShowMoreGame(true);
                } break;
            case "rank":
                {
                    fac.SendNotification(Notifications.SHOW_RANK);
                    TaltetixFacade.Instance.HideAd(AD_MODE.BANNER_AD);
                    Hide();
                } break;
            case "rate":
                {
                    fac.SendNotification(Notifications.SHOW_RATE, gameObject);
                } break;
        }
    }

    /// <summary>
    /// 快捷菜单入场动画
    /// </summary>
    private void showBtns()
    {
        // Each button is set to x 1500 and eased to x 1000 over 0.5 s with CubicIn, keeping its y
        // and z; all the tweens start together.
        Vector3 v = Vector3.zero;
        int i = 0;
        foreach (var btn in btns)
        {
            v = btn.position;
            v.x = 1500;
            btn.position = v;
            v.x = 1000;
            Go.to(btn, 0.5f, new GoTweenConfig()
                .position(v)
                .setEaseType(GoEaseType.CubicIn)
            );
            ++i;
        }
    }
}
