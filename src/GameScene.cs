using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The road and its items: road pieces recycled ahead of the camera, and coin rows, magnets,
/// shields and lives laid out in the lanes ahead of the car.
/// </summary>
public class GameScene : MonoBehaviour
{
    /// <summary>Lane centres, inside the road edge at |x| = 8.</summary>
    public static readonly float[] LANES = { -5, 0, 5 };
    private static readonly string[] ITEM_PREFABS = { "Item/Coin", "Item/Magnet", "Item/Shield", "Item/Life" };
    private const float ROAD_LENGTH = 100;
    private const int ROAD_COUNT = 4;
    private const int COINS_IN_ROW = 5;
    private const float ROW_SPACING = 80;

    static GameScene _instance;
    public readonly List<Item> list_items = new List<Item>();
    private readonly List<Transform> roads = new List<Transform>();
    private float nextRowZ;

    public static GameScene Instance
    {
        get
        {
            if (_instance == null)
                _instance = FindObjectOfType(typeof(GameScene)) as GameScene;
            return _instance;
        }
    }

    void Awake()
    {
        _instance = this;
    }

    public void InitScene()
    {
        DestroyGameScene();
        float z = Camera.main.transform.position.z;
        for (int i = 0; i < ROAD_COUNT; i++)
        {
            GameObject road = Instantiate(Resources.Load("Road/Road")) as GameObject;
            road.transform.position = new Vector3(0, 0, z + (i - 1) * ROAD_LENGTH);
            roads.Add(road.transform);
        }
    }

    /// <summary>A road piece that falls behind the camera moves to the front.</summary>
    public void UpdateGround()
    {
        float z = Camera.main.transform.position.z;
        foreach (Transform road in roads)
        {
            if (road.position.z + ROAD_LENGTH < z)
                road.position += Vector3.forward * ROAD_LENGTH * ROAD_COUNT;
        }
    }

    /// <summary>
    /// Fills the road up to 300 ahead of the car with coin rows in random lanes; one row in four
    /// also gets a magnet, shield or life in the next lane.
    /// </summary>
    public void GenerateAllItems()
    {
        float carZ = Game.mycar_transform.position.z;
        if (nextRowZ < carZ + 150)
            nextRowZ = carZ + 150;
        while (nextRowZ < carZ + 300)
        {
            int lane = Random.Range(0, LANES.Length);
            for (int i = 0; i < COINS_IN_ROW; i++)
                AddItem(Item.TYPE_COIN, LANES[lane], nextRowZ + i * 6);
            if (Random.Range(0, 4) == 0)
                AddItem(Random.Range(Item.TYPE_MAGNETIC, Item.TYPE_LIFE + 1), LANES[(lane + 1) % LANES.Length], nextRowZ + 12);
            nextRowZ += ROW_SPACING;
        }
    }

    public Item AddItem(int type, float x, float z)
    {
        GameObject obj = Instantiate(Resources.Load(ITEM_PREFABS[type])) as GameObject;
        obj.transform.position = new Vector3(x, 0, z);
        Item item = obj.GetComponent<Item>();
        list_items.Add(item);
        return item;
    }

    public void UpdateItems()
    {
        foreach (Item item in list_items)
        {
            if (item != null)
                item.UpdateMove();
        }
    }

    public List<Item> GetItem(int type)
    {
        return list_items.Where(item => item != null && item.Type == type).ToList();
    }

    public void RemoveItemCollider()
    {
        foreach (Item item in list_items)
        {
            if (item != null)
                item.GetComponent<BoxCollider>().enabled = false;
        }
    }

    public void ClearRoadItem()
    {
        foreach (Item item in list_items)
        {
            if (item != null)
                item.Dispose();
        }
        list_items.Clear();
    }

    public void DestroyGameScene()
    {
        ClearRoadItem();
        foreach (Transform road in roads)
            Destroy(road.gameObject);
        roads.Clear();
    }
}
