using UnityEngine;
using IceEngine.Patterns;

/// <summary>
/// A popup with a confirm and a cancel button, shown over a given object. Both close it.
/// </summary>
public class ConfirmDlg : BasePopupUI
{
    public virtual void ShowOn(GameObject parent)
    {
        Show();
        // The popup's layer goes over the parent, so it closes with it.
        transform.parent.parent = parent.transform;
    }

    public virtual void OnBtnClick()
    {
        Facade.Instance.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        switch (UICamera.lastHit.collider.gameObject.name)
        {
            case "confirmBtn":
                OnConfirm();
                break;
            case "cancelBtn":
                OnCancel();
                break;
        }
    }

    protected virtual void OnConfirm()
    {
        Hide();
    }

    protected virtual void OnCancel()
    {
        Hide();
    }

    private void OnClick()
    {
        OnBtnClick();
    }
}
