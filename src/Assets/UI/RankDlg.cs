/*
 * Leaderboard dialog. On its first Show it reads the item layer's linked list of move items and
 * wraps each row's transform in a RankItem. Every Show then fills those rows in order from
 * LocalDB.rankList.
 */
using UnityEngine;
using System.Collections.Generic;

public class RankDlg : BaseUI {
	
	private readonly List<RankItem> items = new List<RankItem>();
	public override void Show ()
	{
		Transform t = transform;
		// Row wrappers are built only once. Later shows reuse them and only refresh their
		// contents.
		if(items.Count <= 0)
		{
			IceItemContainer layer = t.FindChild("DragPanel/ItemLayer").GetComponent<IceItemContainer>();
			// The layer is repositioned before its move-item list is walked from First through
			// Next.
			layer.Reposition();
			IceMoveItem mi  = layer.MoveItem.First ;
			while(mi != null)
			{
				items.Add(new RankItem(mi.Trans));
				mi = mi.Next ;
			}
		}
		
		base.Show();
		
		List<RankObj> ranks = LocalDB.rankList ;
		int j = 0 ;
		foreach(RankItem i in items)
		{
			// Rows beyond the number of stored ranks are deactivated. For example, with 3 ranks
			// and 5 rows, rows 0–2 show ranks 1–3 and rows 3–4 are hidden.
			if(j < ranks.Count)
			{
				i.idx = j + 1;
				i.name = ranks[j].name ;
				i.score = ranks[j].score ;
				i.active = true ;
			}
			else
			{
				i.active = false ;
			}
			j ++;
		}
	}
	
	void OnClick()
	{
		IceEngine.Interfaces.IFacade facade = IceEngine.Patterns.Facade.Instance ;
		facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
		
		GameObject btn = UICamera.lastHit.collider.gameObject ;
		if(btn.name.Equals("backBtn"))
		{
			facade.SendNotification(Notifications.SHOW_MAIN);
			Hide();
		}
	}
	
	protected override void _OnBackCommand ()
	{
		// After the base back handling, the main screen is requested.
		base._OnBackCommand ();
		IceEngine.Patterns.Facade.Instance.SendNotification(Notifications.SHOW_MAIN) ;
	}
}

/// <summary>
/// Wraps one leaderboard row and exposes its rank, name and score labels as typed properties.
/// </summary>
class RankItem
{
	private Transform m_trans ;
	private UILabel _idx, _nameField, _score ;
	public RankItem(Transform item)
	{
		m_trans = item;
		_idx = item.FindChild("idx").GetComponent<UILabel>();
		_score = item.FindChild("score").GetComponent<UILabel>();
		_nameField = item.FindChild("namefield").GetComponent<UILabel>();
		// Labels start empty, so the number getters read 0 until a value is set.
		_idx.text = string.Empty ;
		_score.text = string.Empty ;
		_nameField.text = string.Empty ;	
	}


	public void Show()
	{

	}
	
	public bool active
	{
		get { return m_trans.gameObject.active;}
		set { m_trans.gameObject.SetActiveRecursively(value);}
	}

	public int idx
	{
		// Empty text parses as 0. Because the setter compares against this value, setting 0 on a
		// fresh row leaves the label blank.
		get { return int.Parse(_idx.text == string.Empty ? "0":_idx.text) ; }
		set
		{
			if(idx == value) return ;
			_idx.text = value.ToString() ;
		}
	}
	
	public int score
	{
		get { return int.Parse(_score.text == string.Empty ? "0":_score.text); }
		set
		{
			// Writes the label only when the parsed value differs from the new one.
			if(score == value) return ;
			_score.text = value.ToString() ;
		}	
	}
	
	public string name
	{
		get { return _nameField.text ; }
		set
		{
			if(_nameField.text == value) return ;
			_nameField.text = value ;
		}
	}
}
