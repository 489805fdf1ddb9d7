/*
 * Joins the game scene to the Facade. OnRegister finds the three popups under
 * /Popup/Camera/Anchor/Panel, calls RemoveSelf on each, looks up the scene's IceAudio and starts
 * the game with the stored sound setting. HandleNotification then turns each listed notification
 * into popup, Game or sound calls. Sound switching reaches both IceAudio and Game, while play and
 * stop calls are skipped when the scene has no IceAudio.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Patterns;
using IceEngine.Interfaces;

public class GameMediator : Mediator {
	private IceAudio audio;
	private CountDownShow countDown;
	private PauseDlg pauseDlg;
	private OverDlg overDlg;

	// Called when the Mediator is registered with the Facade.
	public override void OnRegister ()
	{
		Transform popup = GameObject.Find("/Popup/Camera/Anchor/Panel").transform;
		countDown = popup.FindChild("CountDownShow").GetComponent<CountDownShow>();
		pauseDlg = popup.FindChild("PauseDlg").GetComponent<PauseDlg>();
		overDlg = popup.FindChild("OverDlg").GetComponent<OverDlg>();
		countDown.RemoveSelf();
		pauseDlg.RemoveSelf();
		overDlg.RemoveSelf();
		audio = GameObject.FindObjectOfType(typeof(IceAudio)) as IceAudio;

		Game.Instance.FirstStart();
		SetSoundOff(LocalDB.soundOff);
	}

	// List of Notification interests.
	public override IList<int> ListNotificationInterests()
	{
		return new List<int> {
			Notifications.SHOW_COUNTDOWN, Notifications.START_GAME, Notifications.PAUSE_GAME,
			Notifications.RESUME_GAME, Notifications.RESTART_GAME, Notifications.GAME_OVER,
			Notifications.SHOW_MAIN, Notifications.PLAY_SOUND, Notifications.PLAY_MUSIC,
			Notifications.STOP_SOUND, Notifications.PLAY_BGMUSIC, Notifications.SOUND_OFF
		};
	}

	private void SetSoundOff(bool value)
	{
		if (audio != null)
		{
			audio.SoundOff = value;
		}
		Game.Instance.SoundOff = value;
	}

	private void Play(int id, bool loop)
	{
		if (audio != null)
		{
			// Sounds always play at full volume, normal pitch, linear rolloff and no delay.
			audio.Play(id, loop, 1f, 1f, AudioRolloffMode.Linear, 0f);
		}
	}

	// Notification handler.
	public override void HandleNotification(INotification notification)
	{
		object data = notification.Body;
		Game game = Game.Instance;
		switch (notification.Name)
		{
			case Notifications.SHOW_COUNTDOWN:
				countDown.Show();
				break;
			case Notifications.START_GAME:
				game.Resume();
				game.StartGame();
				break;
			case Notifications.PAUSE_GAME:
				// The same notification toggles the pause: Global.m_gamePause decides whether it
				// resumes or pauses.
				if (Global.m_gamePause)
				{
					pauseDlg.Hide();
					game.Resume();
				}
				else
				{
					game.Pause();
					pauseDlg.Show();
				}
				break;
			case Notifications.RESUME_GAME:
				pauseDlg.Hide();
				game.Resume();
				break;
			case Notifications.RESTART_GAME:
				game.RestartGame();
				break;
			case Notifications.GAME_OVER:
				overDlg.Show();
				break;
			case Notifications.SHOW_MAIN:
				// The mediator removes itself before Main loads, so this mediator no longer
				// handles the Facade's notifications.
				Facade.Instance.RemoveMediator(MediatorName);
				Application.LoadLevel("Main");
				break;
			case Notifications.PLAY_SOUND:
				// Body must be a boxed int index into IceAudio.clips; any other body type throws
				// InvalidCastException, as for STOP_SOUND.
				Play((int)data, false);
				break;
			case Notifications.PLAY_MUSIC:
				Play((int)data, true);
				break;
			case Notifications.PLAY_BGMUSIC:
				Play(Global.AU_GAME.bgm, true);
				break;
			case Notifications.STOP_SOUND:
				if (audio != null)
				{
					audio.Stop((int)data);
				}
				break;
			case Notifications.SOUND_OFF:
				SetSoundOff((bool)data);
				break;
		}
	}
}
