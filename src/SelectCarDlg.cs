using UnityEngine;
using IceEngine.Patterns;

/// <summary>
/// The car screen: shows the gold and each car's price or state. A bought car is selected; a car
/// the gold pays for is bought and selected; otherwise the not-enough-gold dialog is asked for.
/// </summary>
public class SelectCarDlg : BaseUI
{
    public override void Show()
    {
        base.Show();
        Refresh();
    }

    private void Refresh()
    {
        transform.FindChild("Gold").GetComponent<UILabel>().text = "Gold: " + LocalDB.gold;
        for (int i = 0; i < Global.CAR_PRICE.Length; i++)
        {
            string state = i == LocalDB.selectCar ? "selected" : LocalDB.IsBought(i) ? "bought" : "$" + Global.CAR_PRICE[i];
            transform.FindChild("car" + i).GetComponentInChildren<UILabel>().text = "Car " + (i + 1) + ": " + state;
        }
    }

    private void Pick(int car)
    {
        if (!LocalDB.IsBought(car))
        {
            if (LocalDB.gold < Global.CAR_PRICE[car])
            {
                Facade.Instance.SendNotification(Notifications.SHOW_NOT_ENOUGH_GOLD);
                return;
            }
            LocalDB.gold -= Global.CAR_PRICE[car];
            LocalDB.boughtCars |= 1 << car;
        }
        LocalDB.selectCar = car;
        LocalDB.save();
        Refresh();
    }

    private void OnClick()
    {
        var facade = Facade.Instance;
        facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        string name = UICamera.lastHit.collider.gameObject.name;
        switch (name)
        {
            case "startBtn":
                facade.SendNotification(Notifications.LOAD_GAME);
                break;
            case "backBtn":
                facade.SendNotification(Notifications.SHOW_MAIN);
                Hide();
                break;
            default:
                if (name.StartsWith("car"))
                    Pick(int.Parse(name.Substring(3)));
                break;
        }
    }
}
