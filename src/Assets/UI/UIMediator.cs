using UnityEngine;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class UIMediator : Mediator {
	private IceAudio audio;
	private Loading loading ;
	private RankDlg rank ;
	private SelectCarDlg selectCar;
	private HelpDlg help ;
	private MainMenu main;
	private NotEnoughGoldDlg notEnoughGoldDlg ;
	private QuitDlg quitDlg;
	private RateDlg rateDlg ;
	
	// Called when the Mediator is registered with the Facade.
	public override void OnRegister ()
	{
		Transform anchor = GameObject.Find("/UIRoot/Camera/Anchor").transform ;
		
		Transform main_ui = anchor.FindChild("MainUI");
		main = main_ui.FindChild("MainMenu").GetComponent<MainMenu>();
		help = main_ui.FindChild("HelpDlg").GetComponent<HelpDlg>();
		rank = main_ui.FindChild("RankDlg").GetComponent<RankDlg>();
		selectCar = main_ui.FindChild("SelectCarDlg").GetComponent<SelectCarDlg>();
		
		// popup
		Transform popup = anchor.FindChild("/Popup/Camera/Anchor/Panel") ;
		loading = popup.FindChild("Loading").GetComponent<Loading>() ;
		quitDlg = popup.FindChild("QuitDlg").GetComponent<QuitDlg>();
		notEnoughGoldDlg = popup.FindChild("NotEnoughGoldDlg").GetComponent<NotEnoughGoldDlg>();
		rateDlg = popup.FindChild("RateDlg").GetComponent<RateDlg>();
		
		help.RemoveSelf();
		rank.RemoveSelf();
		selectCar.RemoveSelf();
		quitDlg.RemoveSelf();
		notEnoughGoldDlg.RemoveSelf();
		rateDlg.RemoveSelf();
		
		GameObject.Find("/UIRoot").transform.FindChild("ShowCars").gameObject.SetActive(false);
		audio = GameObject.FindObjectOfType( typeof( IceAudio ) ) as IceAudio;
	}
	
	// List of Notification interests.
	public override IList<int> ListNotificationInterests()
	{
		List<int> notificationInterests = new List<int>();
		notificationInterests.Add(NotificationDefine.AUDIO_PLAY_SOUND);
		notificationInterests.Add(NotificationDefine.AUDIO_PLAY_MUSIC);
		notificationInterests.Add(NotificationDefine.SHOW_MAIN_MENU);
		notificationInterests.Add(NotificationDefine.HIDE_MAIN_MENU);
		notificationInterests.Add(NotificationDefine.SHOW_HELP);
		notificationInterests.Add(NotificationDefine.HIDE_HELP);
		notificationInterests.Add(NotificationDefine.SHOW_SELECT_CAR);
		notificationInterests.Add(NotificationDefine.HIDE_SELECT_CAR);
		notificationInterests.Add(NotificationDefine.SHOW_NOT_ENOUGH_GOLD);
		notificationInterests.Add(16);
		notificationInterests.Add(NotificationDefine.SET_SOUND_ON_OFF);
		notificationInterests.Add(NotificationDefine.SHOW_LOADING);
		notificationInterests.Add(NotificationDefine.SHOW_QUIT_DLG);
		notificationInterests.Add(NotificationDefine.SHOW_RANK);
		notificationInterests.Add(NotificationDefine.SHOW_RATE_DLG);
		return notificationInterests;
	}
	
	// Notification handler.
	public override void HandleNotification(INotification notification)
	{
		object data = notification.Body;
		int msgID = notification.Name ;
		switch (msgID)
		{
			case NotificationDefine.AUDIO_PLAY_SOUND:
				if(audio != null)
				{
					audio.Play((int)data, false, 1f, 1f, AudioRolloffMode.Linear, 0f);
				}
				break;
			case NotificationDefine.AUDIO_PLAY_MUSIC:
				if(audio != null)
				{
					audio.Play((int)data, true, 1f, 1f, AudioRolloffMode.Linear, 0f);
				}	
				break;
			case NotificationDefine.SHOW_MAIN_MENU:
				main.Show();
				break;
			case NotificationDefine.HIDE_MAIN_MENU:
				main.Hide();
				break;
			case NotificationDefine.SHOW_HELP:
				help.Show();
				break;
			case NotificationDefine.HIDE_HELP:
				help.Hide();
				break;
			case NotificationDefine.SHOW_SELECT_CAR:
				selectCar.Show();
				break;
			case NotificationDefine.HIDE_SELECT_CAR:
				selectCar.Hide();
				break;
			case NotificationDefine.SET_SOUND_ON_OFF:
				if(audio != null)
				{
					audio.SoundOff = (bool)data;
				}
				break;
			case NotificationDefine.SHOW_LOADING:
				selectCar.Hide();
				IceEngine.Patterns.Facade.Instance.RemoveMediator(MediatorName);
				loading.Load(data.ToString()); 
				break;
			case NotificationDefine.SHOW_RANK:
				rank.Show();
				break;
			case NotificationDefine.SHOW_NOT_ENOUGH_GOLD:
				notEnoughGoldDlg.ShowOn(data as GameObject);
				break;
			case NotificationDefine.SHOW_QUIT_DLG:
				TaltetixFacade.Instance.OnQuit();
				break ;
			case NotificationDefine.SHOW_RATE_DLG:
				rateDlg.ShowOn(data as GameObject);
					break;
		}
	}	
}
