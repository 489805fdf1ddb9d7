/*
 * Lays roadCount road pieces ROAD_LENGTH apart around the main camera and keeps them ahead by
 * moving each piece that falls behind to the front. It also fills the road ahead with Items, kept
 * in list_items. Spawn, used by cars, items and roads, takes an object from the pool or
 * instantiates the resource and parents it under Instance, so Awake must run first.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Utils;

/// <summary>
/// 游戏场景：道路循环铺设与道具生成
/// </summary>
public class GameScene : MonoBehaviour
{
    public static GameScene Instance;
    public const float ROAD_LENGTH = 100f;//每段道路的长度
    public const float ITEM_DISTANCE = 250f;//在前方多远内生成道具
    public static readonly float[] LANES = { -4.5f, -1.5f, 1.5f, 4.5f };//道路半宽为 8
    public int roadCount = 4;
    public List<Item> list_items = new List<Item>();
    private readonly List<Transform> roads = new List<Transform>();
    /// <summary>
    /// This is the world z of the next item group. It grows as items are placed and goes back to 60
    /// ahead of the camera when it falls behind or the road is cleared.
    /// </summary>
    private float nextItemZ;

    void Awake()
    {
        Instance = this;
    }

    void OnDestroy()
    {
        Car.ClearActiveCars();
    }

    /// <summary>
    /// 从对象池取出或新建一个预设的实例
    /// </summary>
    public static GameObject Spawn(string path)
    {
        GameObject obj = SafeObjPool<GameObject>.Get(path);
        if (obj == null)
        {
            obj = Instantiate(Resources.Load(path)) as GameObject;
        }
        obj.transform.parent = Instance.transform;
        obj.SetActiveRecursively(true);
        return obj;
    }

    private float cameraZ
    {
        get { return Camera.main.transform.position.z; }
    }

    public void InitScene()
    {
        // The first piece starts half a length behind the camera. With the camera at z 0 and 4
        // pieces, they sit at -50, 50, 150 and 250.
        float z = cameraZ - ROAD_LENGTH * 0.5f;
        for (int i = 0; i < roadCount; i++)
        {
            Transform road = Spawn("Road/Road").transform;
            road.position = new Vector3(0, 0, z + i * ROAD_LENGTH);
            roads.Add(road);
        }
        nextItemZ = cameraZ + 60f;
    }

    /// <summary>
    /// 把落到摄像机后面的路段移到最前面
    /// </summary>
    public void UpdateGround()
    {
        float z = cameraZ;
        foreach (Transform road in roads)
        {
            // A piece moves once its far end is behind the camera, and it jumps the whole road's
            // length (4 × 100 = 400), landing right after the last piece.
            if (road.position.z + ROAD_LENGTH * 0.5f < z)
            {
                road.position += new Vector3(0, 0, ROAD_LENGTH * roads.Count);
            }
        }
    }

    /// <summary>
    /// 在前方生成道具：多数是一条车道上的一排金币，偶尔是磁铁、无敌或生命
    /// </summary>
    public void GenerateAllItems()
    {
        float z = cameraZ;
        if (nextItemZ < z) nextItemZ = z + 60f;
        // Each pass adds at least 30. With the camera at 0 and nextItemZ at 60, groups are added
        // until nextItemZ reaches 250.
        while (nextItemZ < z + ITEM_DISTANCE)
        {
            float x = LANES[Random.Range(0, LANES.Length)];
            float r = Random.value;
            // Below 0.8, the group is a row of five coins 5 apart, and nextItemZ moves 25 + 30 =
            // 55. Otherwise it is one power-up 30 on: MANGET for r below 0.88, GOD below 0.95,
            // else LIFE.
            if (r < 0.8f)
            {
                for (int i = 0; i < 5; i++)
                {
                    list_items.Add(new Item(Item.COIN, new Vector3(x, 1, nextItemZ + i * 5f)));
                }
                nextItemZ += 25f;
            }
            else
            {
                int type = r < 0.88f ? Item.MANGET : r < 0.95f ? Item.GOD : Item.LIFE;
                list_items.Add(new Item(type, new Vector3(x, 1, nextItemZ)));
            }
            nextItemZ += 30f;
        }
    }

    /// <summary>
    /// 移动被磁铁吸引的道具
    /// </summary>
    public void UpdateItems()
    {
        foreach (Item item in list_items)
        {
            if (item.isMoving) item.UpdateMove();
        }
    }

    public List<Item> GetItem(int type)
    {
        return list_items.FindAll(item => item.Type == type);
    }

    /// <summary>
    /// 撞车后道路上的道具不能再被拾取
    /// </summary>
    public void RemoveItemCollider()
    {
        foreach (Item item in list_items)
        {
            item.colliderEnabled = false;
        }
    }

    public void ClearRoadItem()
    {
        foreach (Item item in list_items)
        {
            item.Dispose();
        }
        list_items.Clear();
        nextItemZ = cameraZ + 60f;
    }

    public void DestroyGameScene()
    {
        ClearRoadItem();
        foreach (Transform road in roads)
        {
            // Roads return under the path Spawn used, so the next InitScene reuses them.
            SafeObjPool<GameObject>.Put("Road/Road", road.gameObject);
        }
        roads.Clear();
    }
}
