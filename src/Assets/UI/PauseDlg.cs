/*
 * Pause popup that sets the global pause flag when shown and slides its buttons in from the left.
 * It slides them out again when hidden and removes itself once the last slide ends. Button clicks
 * resume, return to the menu or restart by sending notifications through the shared facade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PauseDlg : BasePopupUI
{
	public List<Transform> btns ;
	private List<Vector3> originPositions;
	public Transform hin ;
	
	void Awake()
	{
		// The component starts disabled.
		enabled = false;
		addShowList = false ;
	}

    protected override bool selfEnabled
    {
        // Visibility is read from the game object's active state, while writes go to the base
        // class.
        get { return gameObject.active; }
        set { base.selfEnabled = value; }
    }
	
	public override void Show()
	{
		Global.m_gamePause = true ; //游戏暂停停
		// Home positions are captured only on the first Show. Every later slide is then measured
		// from the true layout, not from an earlier offset.
		if(originPositions == null)
		{
			originPositions = new  List<Vector3>();
			foreach(Transform t in btns)
			{
				originPositions.Add(t.position);
			}
		}
		
		int i = 0;
		Go.killAllTweensWithTarget(transform);
		foreach(Transform t in btns)
		{	
			Vector3 pos = originPositions[i];
			// Button i starts 1000 + 500·i units to the left and takes 0.3 + 0.1·i seconds to
			// return. For example, button 2 starts 2000 left and arrives after 0.5 s.
			pos.x -= (1000+ 500 * i);
			t.position = pos;
			Go.to(t, 0.3f + 0.1f*i, new GoTweenConfig().position(originPositions[i]));
			i ++;
		}
		base.Show();
		
		transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff ;
	}

    public override void Hide()
    {
        // StartCoroutine needs an active game object, so hiding an inactive dialog does nothing.
        if (gameObject.active)
        {
            StartCoroutine(_Hide());
        }
    }

    /// <summary>
    /// The back command is overridden with an empty body, so it has no effect on this dialog.
    /// </summary>
    protected override void _OnBackCommand()
    {
    }

    /// <summary>
    /// Each button slides 1000 units left over 0.2 s, one button every 0.1 s. Only the last
    /// button's tween completion calls RemoveSelf. This relies on originPositions having been
    /// filled by Show.
    /// </summary>
    IEnumerator _Hide()
    {
        int i = 0;
        foreach (Transform trans in btns)
        {
            Vector3 pos = originPositions[i];
            pos.x -= (1000);
            if (i == btns.Count - 1)
            {
                Go.to(trans, 0.2f, new GoTweenConfig().position(pos).onComplete(c =>
                {
                    RemoveSelf();
                }));
            }
            else
            {
                Go.to(trans, 0.2f, new GoTweenConfig().position(pos));
            }
            yield return new WaitForSeconds(0.1f);
            i++;
        }
    }


	void OnClick()
	{
		IceEngine.Interfaces.IFacade facade = IceEngine.Patterns.Facade.Instance ;
		facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
		
		GameObject btn = UICamera.lastHit.collider.gameObject ;
		switch(btn.name)
		{
		case "Continue":
			facade.SendNotification(Notifications.PAUSE_GAME);
			// Both branches hide the dialog. START_GAME is sent only when no countdown is running.
			if(CountDownShow.startCountDown)
			{
				Hide();
				transform.parent.gameObject.SetActiveRecursively(false);
			}
			else
			{
				Hide();
				transform.parent.gameObject.SetActiveRecursively(false);
				facade.SendNotification(Notifications.START_GAME) ;
			}
			break ;
		case "Menu":
			// Clears the countdown flag so a pending countdown does not carry into the menu or the
			// restart.
			CountDownShow.startCountDown = false ;
			transform.parent.gameObject.SetActiveRecursively(false);
			facade.SendNotification(Notifications.SHOW_MAIN) ;
			break ;
		case "Restart" :
			CountDownShow.startCountDown = false ;
			transform.parent.gameObject.SetActiveRecursively(false);
			facade.SendNotification(Notifications.RESTART_GAME);
			break ;
		}
	}
}
