/*
 * Sound toggle that syncs its two button states from LocalDB once, on the first Update, and then
 * disables itself. Clicks flip the stored flag, swap the visible button and send SOUND_OFF.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundButton : MonoBehaviour {

	public List<GameObject> btns = new List<GameObject>(3);
	
	void Awake()
	{
		enabled = true ;
	}
	
	void Update()
	{
		soundOff = LocalDB.soundOff ;
		enabled = false ;
	}
	
	void OnClick()
	{
		string s = UICamera.lastHit.collider.gameObject.name ;
		switch(s)
		{
			case "SoundOn":
				// Clicking the visible "SoundOn" button turns sound off, and "SoundOff" turns it
				// back on.
				soundOff = true ;
				break ;
			case "SoundOff":
				soundOff = false;
				break ;
		}
	}
	
	/// <summary>
	/// Write-only property. Element 0 shows while sound is on and element 1 while it is off, so
	/// btns needs at least two entries.
	/// </summary>
	public bool soundOff
	{
		set
		{
			LocalDB.soundOff = value ;
			btns[0].SetActiveRecursively(!value);
			btns[1].SetActiveRecursively(value);
			IceEngine.Interfaces.IFacade facade = IceEngine.Patterns.Facade.Instance ;
			facade.SendNotification(Notifications.SOUND_OFF, value);
		} 
	}
}
