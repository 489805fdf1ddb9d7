/*
 * Game-over dialog built on PauseDlg. Show may open an interstitial ad, finds the panel and its
 * HighScore, SubmitScore and Box children on first use, and drops the panel in from y 1400;
 * base.Show runs only when that tween finishes. The panel slides sideways between the score view
 * and a name-entry view. HighScore and SubmitScore wrap those children and refresh their labels
 * from GameUI and LocalDB each time they are activated. Box keeps pulsing for as long as
 * background stays active.
 */
using UnityEngine;
using IceEngine.Patterns;
using IceEngine.Interfaces;
using System;

public class OverDlg : PauseDlg
{
    private HighScore high;
    private SubmitScore submit;
    private Transform panel;
    private float panelWidth;
    private Transform Box;

    public override void Show()
    {
		// The integer Range(0,10) returns 0 to 9, so 0, 1 and 2 show the ad: 3 chances in 10.
		if(UnityEngine.Random.Range(0,10)<3)
        	TaltetixFacade.Instance.ShowAd(AD_MODE.INSERT_AD, AD_POS.GAME_OVER_INSERT);
        background.active = true;
        if (panel == null)
        {
            panel = transform.Find("Panel");
            high = new HighScore(panel.Find("HighScore"));
            submit = new SubmitScore(panel.Find("SubmitScore"));
            Box = panel.Find("Box");
        }
        panel.gameObject.active = true;
        // The width comes once from the collider's world-space bounds and is cached; ShowSubmit
        // slides by half of it.
        if (panelWidth <= 0)
        {
            panelWidth = panel.GetComponent<BoxCollider>().bounds.size.x;
        }
        // Each showing opens on the score view, with the entry view sliding away.
        HideSubmit();
        high.active = true;
        panel.position = new Vector3(0, 1400f, 0);
        Go.to(panel, 0.3f, new GoTweenConfig()
            .position(Vector3.zero)
            .setEaseType(GoEaseType.BackOut)
            .onComplete(delegate(AbstractGoTween c)
            {
                base.Show();
            })
        );
        ShowBoxAnim();
    }

    public override void Hide()
    {
        // Killing Box's tweens stops the pulse loop. base.Hide runs at once, not after the 0.3 s
        // slide back to y 1400.
        Go.killAllTweensWithTarget(Box);
        Go.to(panel, 0.3f, new GoTweenConfig()
            .position(new Vector3(0, 1400f, 0))
        );
        base.Hide();
    }

    /// <summary>
    /// Box scales to (100,90,1) and then (100,110,0), 0.3 s each, and then calls itself again. The
    /// check after the first half stops the loop and hides Box once background is inactive.
    /// </summary>
    public void ShowBoxAnim()
    {
        Box.gameObject.active = true;
        Box.scaleTo(0.3f, new Vector3(100, 90, 1))
            .setOnCompleteHandler(delegate(AbstractGoTween c)
            {
                if (background.active)
                {
                    Box.scaleTo(0.3f, new Vector3(100, 110, 0))
                    .setOnCompleteHandler(delegate(AbstractGoTween cc)
                    {
                        ShowBoxAnim();
                    });
                }
                else
                {
                    Box.gameObject.active = false;
                }
            });
    }

    protected override void _OnBackCommand()
    {
        // Back closes the name entry if it is open, and otherwise asks for the main menu.
        if (submit.active)
        {
            HideSubmit();
        }
        else
        {
            Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
        }
    }

    public bool isShow()
    {
        return !(gameObject && gameObject.active);
    }

    private void OnClick()
    {
        IFacade fac = Facade.Instance;
        fac.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        var btnName = UICamera.lastHit.collider.gameObject;
        // "Restart" turns off the parent's whole hierarchy instead of calling Hide; "Solo" and
        // "Box" open the same ad.
        switch (btnName.name)
        {
            case "Menu":
                {
                    Hide();
                    fac.SendNotification(Notifications.SHOW_MAIN);
                } break;
            case "Restart":
                {
                    transform.parent.gameObject.SetActiveRecursively(false);
                    fac.SendNotification(Notifications.RESTART_GAME);
                } break;
            case "Solo":
                {
                    TaltetixFacade.Instance.ShowAd(AD_MODE.INSERT_AD, AD_POS.GAME_OVER_GO_VIEW);
                } break;
            case "Submit":
                {
                    ShowSubmit();
                } break;
            case "Yes":
                {
                    Commit();
                } break;
            case "No":
                {
                    HideSubmit();
                } break;
            case "Box":
                {
                    TaltetixFacade.Instance.ShowAd(AD_MODE.INSERT_AD, AD_POS.GAME_OVER_GO_VIEW);
                } break;
        }
    }

    private void OnStartEnter()
    {
        // Clears the "ENTER NAME" placeholder so typing starts on an empty field.
        submit.ClearEnterField();
    }

    private void ShowSubmit()
    {
        submit.active = true;
        // The panel moves left by half its width. The score view turns off only when the slide
        // ends, so both views show while it moves.
        Go.to(panel, 0.3f, new GoTweenConfig()
            .position(new Vector3(-panelWidth * 0.5f, 0f, 0))
        ).setOnCompleteHandler(delegate(AbstractGoTween c)
        {
            high.active = false;
        });
    }

    private void HideSubmit()
    {
        // The panel returns to 1% of its width, for example x 8 for a width of 800. The entry view
        // turns off after the slide, while the score view turns on at once.
        Go.to(panel, 0.3f, new GoTweenConfig()
            .position(new Vector3(panelWidth * 0.01f, 0f, 0))
        ).setOnCompleteHandler(delegate(AbstractGoTween c)
        {
            submit.active = false;
        });
        high.active = true;
    }

    private void Commit()
    {
        HideSubmit();
        string name = submit.name;
        // A null or empty name, or the untouched placeholder, is saved as "Player1" together with
        // the current score.
        LocalDB.addScore(name == null || name == string.Empty || name == "ENTER NAME" ? "Player1" : name, GameUI.instance.score);
    }
}

/// <summary>
/// Wraps the score view's transform. Setting active to true refreshes its Distance, Score, Time and
/// Gold labels.
/// </summary>
class HighScore
{
    public Transform trans;

    public HighScore(Transform trans)
    {
        this.trans = trans;
    }

    public virtual bool active
    {
        get { return trans.gameObject.active; }
        set
        {
            trans.gameObject.SetActiveRecursively(value);
            if (value)
            {
                var ui = GameUI.instance;
                trans.FindChild("Distance").GetComponent<UILabel>().text = ui.distance.ToString();
                trans.FindChild("Score").GetComponent<UILabel>().text = ui.score.ToString();
                trans.FindChild("Time").GetComponent<UILabel>().text = ui.timeStr;
                trans.FindChild("Gold").GetComponent<UILabel>().text = LocalDB.gold.ToString();
            }
        }
    }

    public Vector3 position
    {
        get { return trans.position; }
        set { trans.position = value; }
    }
}

class SubmitScore : HighScore
{
    public SubmitScore(Transform trans)
        : base(trans)
    {

    }

    /// <summary>
    /// Only the setter is overridden and the getter is inherited. Activating fills in the score and
    /// puts back the "ENTER NAME" placeholder, which Commit treats as no name.
    /// </summary>
    public override bool active
    {
        set
        {
            trans.gameObject.SetActiveRecursively(value);
            if (value)
            {
                var ui = GameUI.instance;
                trans.FindChild("Score").GetComponent<UILabel>().text = ui.score.ToString();
                trans.FindChild("EnterName").GetComponent<UIInput>().text = "ENTER NAME";
            }
        }
    }

    public void ClearEnterField()
    {
        trans.FindChild("EnterName").GetComponent<UIInput>().text = string.Empty;
    }

    public string name
    {
        // Reads the live input text on each access.
        get { return trans.FindChild("EnterName").GetComponent<UIInput>().text; }
    }
}
