/*
 * Mediator that locates the main menu, its dialogs and popup dialogs under the UI root when
 * registered, and detaches every one of them except the main menu. It then turns the notifications
 * it subscribes to into show and hide calls, audio playback and scene loading. Each notification
 * body is cast according to its type: an int sound id, a bool sound flag, a GameObject to show a
 * popup over, or a scene name.
 */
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
		// Every following lookup depends on this hierarchy path existing; a missing node throws
		// here.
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
		
		// The main menu is left attached so it stays available while the other dialogs are
		// detached.
		help.RemoveSelf();
		rank.RemoveSelf();
		selectCar.RemoveSelf();
		quitDlg.RemoveSelf();
		notEnoughGoldDlg.RemoveSelf();
		rateDlg.RemoveSelf();
		
		// The car display starts hidden; SelectCarDlg activates it through ShowCars when a car is
		// shown.
		GameObject.Find("/UIRoot").transform.FindChild("ShowCars").gameObject.SetActive(false);
		// Audio may be absent, so each audio case checks for null before use.
		audio = GameObject.FindObjectOfType( typeof( IceAudio ) ) as IceAudio;
	}
	
	// List of Notification interests.
	public override IList<int> ListNotificationInterests()
	{
		// Only these ids reach HandleNotification; a new case there also needs its id added here.
		List<int> notificationInterests = new List<int>();
		notificationInterests.Add(Notifications.PLAY_SOUND);
		notificationInterests.Add(Notifications.PLAY_MUSIC);
		notificationInterests.Add(Notifications.SHOW_MAIN);
		notificationInterests.Add(Notifications.HIDE_MAIN);
		notificationInterests.Add(Notifications.SHOW_HELP);
		notificationInterests.Add(Notifications.HIDE_HELP);
		notificationInterests.Add(Notifications.SHOW_SELECT_CAR);
		notificationInterests.Add(Notifications.HIDE_SELECT_CAR);
		notificationInterests.Add(Notifications.SHOW_NOT_ENOUGH_GOLD);
		notificationInterests.Add(Notifications.START_GAME);
		notificationInterests.Add(Notifications.SOUND_OFF);
		notificationInterests.Add(Notifications.LOAD_GAME);
		notificationInterests.Add(Notifications.SHOW_EXIT);
		notificationInterests.Add(Notifications.SHOW_RANK);
		notificationInterests.Add(Notifications.SHOW_RATE);
		return notificationInterests;
	}
	
	// Notification handler.
	public override void HandleNotification(INotification notification)
	{
		object data = notification.Body;
		int msgID = notification.Name ;
		switch (msgID)
		{
			case Notifications.PLAY_SOUND:
				if(audio != null)
				{
					// The body must be a boxed int sound id, or the cast throws; the music case
					// below differs only in looping.
					audio.Play((int)data, false, 1f, 1f, AudioRolloffMode.Linear, 0f);
				}
				break;
			case Notifications.PLAY_MUSIC:
				if(audio != null)
				{
					audio.Play((int)data, true, 1f, 1f, AudioRolloffMode.Linear, 0f);
				}	
				break;
			case Notifications.SHOW_MAIN:
				main.Show();
				break;
			case Notifications.HIDE_MAIN:
				main.Hide();
				break;
			case Notifications.SHOW_HELP:
				help.Show();
				break;
			case Notifications.HIDE_HELP:
				help.Hide();
				break;
			case Notifications.SHOW_SELECT_CAR:
				selectCar.Show();
				break;
			case Notifications.HIDE_SELECT_CAR:
				selectCar.Hide();
				break;
			case Notifications.SOUND_OFF:
				if(audio != null)
				{
					// The body must be a boxed bool.
					audio.SoundOff = (bool)data;
				}
				break;
			case Notifications.LOAD_GAME:
				// The select screen is hidden and this mediator unregistered before loading, so no
				// further UI notifications reach the menu during the scene change.
				selectCar.Hide();
				IceEngine.Patterns.Facade.Instance.RemoveMediator(MediatorName);
				loading.Load(data.ToString()); 
				break;
			case Notifications.SHOW_RANK:
				rank.Show();
				break;
			case Notifications.SHOW_NOT_ENOUGH_GOLD:
				// A body that is not a GameObject becomes null here.
				notEnoughGoldDlg.ShowOn(data as GameObject);
				break;
			case Notifications.SHOW_EXIT:
				TaltetixFacade.Instance.OnQuit();
				break ;
			case Notifications.SHOW_RATE:
				rateDlg.ShowOn(data as GameObject);
					break;
		}
	}	
}
