/*
 * Car selection screen: left and right buttons cycle through car models held by ShowCars, and a
 * buy button spends gold to unlock the shown car. Unlock state is a bitmask in LocalDB, with bit i
 * set when car i is owned. Every selection change goes through the selectIcon setter, which
 * refreshes the price, the per-car life indicators, the lock mask and the buy button, and stores
 * the choice only if the car is unlocked.
 */
using UnityEngine;
using System.Collections.Generic;

public class SelectCarDlg : BaseUI {

	/// <summary>
	/// One GameObject per car index; the selectIcon setter activates only the entry whose position
	/// equals the selected index.
	/// </summary>
	public List<GameObject> lifes ;
	private UILabel price;
	private UILabel gold ;
	private GameObject lockMask ;
	private GameObject buy ;
	private ShowCars cars ;
	private Transform Box ;
		
	void OnClick()
	{
		IceEngine.Interfaces.IFacade facade = IceEngine.Patterns.Facade.Instance ;
		facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
		
		// Buttons are told apart by the name of the GameObject whose collider was last hit by the
		// UI camera.
		GameObject btn = UICamera.lastHit.collider.gameObject ;
		switch(btn.name)
		{
			case "backBtn":
				facade.SendNotification(Notifications.SHOW_MAIN);
				Hide();
				break ;
			case "buyBtn" : 
				int i = cars.idx ;
				if(LocalDB.gold < Global.CAR_PRICE[i])
				{
					facade.SendNotification(Notifications.SHOW_NOT_ENOUGH_GOLD, gameObject);
				}
				else
				{
					LocalDB.gold -= Global.CAR_PRICE[i];
					// Sets bit i of the byte mask; for example buying car 2 ORs in 1 << 2 = 4.
					LocalDB.unlockCar |= (byte)(1 << i);
					LocalDB.save();
					gold.text = LocalDB.gold.ToString();
					// Assigning selectIcon reshows the car and, now that it is unlocked, hides the
					// lock mask and buy button and saves it as the selected car.
					this.selectIcon = i ;
					LocalDB.selectCar = i;
				}
				break ;
			case "playBtn":
				if(!isLocked(selectIcon))
					facade.SendNotification(Notifications.LOAD_GAME, "Game");
				break ;
			case "LeftBtn":
				// Going below zero is wrapped to the last car by ShowCars.Show.
				this.selectIcon -- ;
				break ;
			case "RightBtn":
				this.selectIcon ++;
				Debug.Log("slecetIcon  " + selectIcon + "unlock   " + LocalDB.unlockCar + "selectCar" + LocalDB.selectCar + "   cars.idx  " + cars.idx ) ;
				break ;
            case "Box":
                TaltetixFacade.Instance.ShowAd( AD_MODE.FULL, AD_POS.PLAY_GAME_OVER_HORIZONTAL);
                break;
		}
	}

	protected override void _OnBackCommand ()
	{
		base._OnBackCommand();
	    IceEngine.Patterns.Facade.Instance.SendNotification(Notifications.SHOW_MAIN);
	}

	
	public override void Hide ()
	{			
		Go.killAllTweensWithTarget(Box);
		cars.Hide();
		base.Hide ();
	}
	
	public override void Show ()
	{
		// Child lookups and the ShowCars helper are built lazily on the first Show, so Hide must
		// not run before Show or cars and Box are still null.
		if(price == null)
		{
			Transform t = transform ;
			price = t.FindChild("price").GetComponent<UILabel>();
			price.text = "$2000";
			gold = t.FindChild("gold").GetComponent<UILabel>();
			gold.text = "0" ;
			lockMask = t.FindChild("lockMask").gameObject ;
			buy = t.FindChild("buyBtn").gameObject ;
			Transform showCars = GameObject.Find("/UIRoot").transform.FindChild("ShowCars");
			showCars.GetComponent<AutoAjustSize>().AjustSize();
			cars = new ShowCars(showCars, t.FindChild("car_position").position);
			Box = t.Find("Box");
		}
		base.Show () ;

		gold.text = LocalDB.gold.ToString();
		// Runs after the lazy setup because the setter uses cars, price, lockMask and buy.
		selectIcon = LocalDB.selectCar ;
		ShowBoxAnim();
		
		transform.FindChild("SoundBtn").GetComponent<SoundButton>().soundOff = LocalDB.soundOff;
	}
	
	/// <summary>
	/// Repeats two 0.3 second scale tweens on Box for as long as the dialog is active; once it is
	/// inactive, the chain hides Box and stops, and Hide also kills pending tweens.
	/// </summary>
	public void ShowBoxAnim()
	{
		Box.gameObject.active = true ;
		GoKitTweenExtensions.scaleTo(Box, 0.3f, new Vector3(100, 90, 1), false).setOnCompleteHandler(c=>{
			if(gameObject.active)
			GoKitTweenExtensions.scaleTo(Box, 0.3f, new Vector3(100, 110, 0), false).setOnCompleteHandler(cc=>{
			ShowBoxAnim();
		});
		else	Box.gameObject.active = false ;
		});
	}

	public int selectIcon
	{
		get { return cars.idx ;}
		set
		{
			cars.Show(value);
			
			// Reads back the wrapped index so out-of-range values from the arrow buttons map to a
			// valid car before indexing CAR_PRICE.
			value = cars.idx;
			price.text = "$" + Global.CAR_PRICE[value].ToString() ;
			int i = 0;
			foreach(GameObject g in lifes)
			{
				g.SetActiveRecursively(i++ == value);
			}
			bool locked = isLocked(value);
			lockMask.SetActiveRecursively(locked);
			buy.SetActiveRecursively(locked);
			if(!locked)
			{
				LocalDB.selectCar = value ;
			}
		}
	}
	
	public bool isLocked(int idx)
	{
		// A car is locked when its bit is clear; with unlockCar = 5, index 1 tests 2 & 5 = 0 and
		// is locked.
		return ((1 << idx) & LocalDB.unlockCar) == 0 ;
	}
}

/// <summary>
/// Keeps exactly one child of the parent active as the shown car; each child is one car model.
/// </summary>
class ShowCars
{
	Transform parent ;
	Transform activeCar ;
	public int Count ;
	/// <summary>
	/// -1 means no car shown yet, so the first Show has nothing to deactivate.
	/// </summary>
	private int _idx = -1 ;
	public ShowCars(Transform trans, Vector3 pos)
	{
		parent = trans ;
		parent.position = pos ;
		parent.gameObject.SetActiveRecursively(false);
		Count = parent.childCount ;
	}
	
	public void Show(int index)
	{
		parent.gameObject.active = true ;
		if(_idx >= 0) 
		{
			Transform tmp = parent.GetChild(_idx);
			tmp.gameObject.SetActiveRecursively(false);
		}
		// Any negative index goes to the last child and any index at or past Count goes to the
		// first; with Count = 3, 3 becomes 0 and -1 becomes 2.
		_idx = index < 0?Count - 1: index >= Count? 0:index ;
		activeCar = parent.GetChild(_idx) ; 
		activeCar.gameObject.SetActiveRecursively(true);
	}
	
	public void Hide()
	{
		parent.gameObject.SetActiveRecursively(false);
	}
	
	public int idx
	{
		get { return _idx ;}
	}
}
