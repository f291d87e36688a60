using UnityEngine;

/// <summary>
/// One row of the rank list: its place, name and score labels.
/// </summary>
public class RankItem
{
    private readonly Transform trans;

    public RankItem(Transform trans)
    {
        this.trans = trans;
    }

    private UILabel Label(string child)
    {
        return trans.FindChild(child).GetComponent<UILabel>();
    }

    public int idx
    {
        set { Label("Idx").text = value.ToString(); }
    }

    public string name
    {
        set { Label("Name").text = value; }
    }

    public int score
    {
        set { Label("Score").text = value.ToString(); }
    }

    public bool active
    {
        set { trans.gameObject.SetActiveRecursively(value); }
    }
}
