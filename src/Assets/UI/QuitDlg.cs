/*
 * Quit confirmation dialog that maps button names to actions.
 */
using UnityEngine;

public class QuitDlg : ConfirmDlg {
	
	/// <summary>
	/// Hides the dialog and opens the vote page only when voting is enabled in the configuration.
	/// </summary>
	protected override void OnConfirm ()
	{
		Hide();
		if (TaltetixConf.voteOn) 
            Application.OpenURL(TaltetixConf.voteUrl);
	}
	
	protected void OnExit()
	{
        // Both banner and full-screen ads are hidden before the application quits.
        TaltetixFacade.Instance.HideAd(AD_MODE.BANNER);
        TaltetixFacade.Instance.HideAd(AD_MODE.FULL);
        Application.Quit();
	}
	
	public override void OnBtnClick ()
	{
		IceEngine.Interfaces.IFacade facade = IceEngine.Patterns.Facade.Instance ;
		facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
		
		GameObject btn = UICamera.lastHit.collider.gameObject ;
		switch(btn.name)
		{
		case "confirmBtn" :
			OnConfirm();
			break ;
		case "cancelBtn":
			OnCancel();
			break ;
		case "exitBtn":
			OnExit();
			break;
        // Opens the more-games view and keeps the dialog open.
        case "moreBtn":
            TaltetixFacade.Instance.ShowMoreGame(true);
            break;
		}		
	}
}
