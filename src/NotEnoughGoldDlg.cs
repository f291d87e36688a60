/*
 * Confirm dialog whose confirm action hides the dialog and opens the platform's free-coin offer.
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
