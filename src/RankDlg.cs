/*
 * Ranking screen. On the first Show it repositions the drag list and wraps each of its items.
 * Every Show then fills the items in order from the stored rank list and hides any items beyond
 * the list's length.
 */
using System.Collections.Generic;
using IceEngine.Core;
using IceEngine.Interfaces;
using IceEngine.Patterns;
using UnityEngine;

public class RankDlg : BaseUI
{
    private readonly List<RankItem> items = new List<RankItem>();

    public override void Show()
    {
        Transform trans = transform;
        // Items are collected only once. The list is never cleared, so later shows reuse the same
        // wrappers.
        if (items.Count <= 0)
        {
            IceItemContainer layer = trans.FindChild("DragPanel/ItemLayer").GetComponent<IceItemContainer>();
            layer.Reposition();
            for (IceMoveItem item = layer.MoveItem.First; item != null; item = item.Next)
            {
                items.Add(new RankItem(item.Trans));
            }
        }

        base.Show();
        var list = LocalDB.rankList;
        int i = 0;
        foreach (var item in items)
        {
            // Rank numbers are one-based. With 3 stored entries and 10 items, the first three
            // items show ranks 1 to 3 and the other 7 are hidden.
            if (i < list.Count)
            {
                item.idx = i + 1;
                item.name = list[i].name;
                item.score = list[i].score;
                item.active = true;
            }
            else
            {
                item.active = false;
            }
            i++;
        }
    }

    private void OnClick()
    {
        var facade = IceEngine.Patterns.Facade.Instance;
        facade.SendNotification(Notifications.PLAY_SOUND, Global.AU_MAIN.click);
        GameObject g = UICamera.lastHit.collider.gameObject;
        if (g.name.Equals("backBtn"))
        {
            facade.SendNotification(Notifications.SHOW_MAIN);
            Hide();
        }
    }
}
