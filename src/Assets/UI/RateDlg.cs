/*
 * Confirm dialog whose confirm action opens the configured vote URL only when voting is enabled.
 */
using UnityEngine;

public class RateDlg :  ConfirmDlg {

	protected override void OnConfirm ()
	{
        if (TaltetixConf.voteOn) 
            Application.OpenURL(TaltetixConf.voteUrl);
	}
}
