/*
 * Confirm dialog whose confirm hides it and opens the free-coin offer.
 */
using UnityEngine;

public class NotEnoughGoldDlg : ConfirmDlg
{
    public override void ShowOn(GameObject parent)
    {
        base.ShowOn(parent);
    }

    protected override void OnConfirm()
    {
        Hide();
        TaltetixFacade.Instance.ShowFreeCoin();
        Debug.Log("showFreeCoin");
    }
}
