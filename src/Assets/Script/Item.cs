/*
 * An item on the road. The constructor spawns the model for its Type from PATHS and turns the
 * collider on, because items switched off by RemoveItemCollider go back to the pool that way.
 * MoveTo starts a chase that UpdateMove advances each frame; Dispose ends it, kills the item's
 * tweens and returns the object to the pool under the same path.
 */
using UnityEngine;
using IceEngine.Utils;

/// <summary>
/// 道路上的道具
/// </summary>
public class Item
{
    public const int COIN = 0;
    public const int MANGET = 1;
    public const int GOD = 2;
    public const int LIFE = 3;
    private static readonly string[] PATHS = { "Item/Coin", "Item/Magnet", "Item/God", "Item/Life" };

    public readonly int Type;
    public readonly Transform transform;
    public bool isMoving;
    private Transform target;
    private readonly BoxCollider collider;

    public Item(int type, Vector3 position)
    {
        Type = type;
        transform = GameScene.Spawn(PATHS[type]).transform;
        transform.position = position;
        collider = transform.GetComponent<BoxCollider>();
        collider.enabled = true;
    }

    public bool colliderEnabled
    {
        set { collider.enabled = value; }
    }

    public bool HitTest(Bounds bounds)
    {
        // This is false while the collider is off, so items switched off after a crash are never
        // picked up.
        return collider.enabled && collider.bounds.Intersects(bounds);
    }

    public void MoveTo(Transform target)
    {
        this.target = target;
        isMoving = true;
    }

    /// <summary>
    /// Each call closes 30% of the gap to the chased point, so a gap of 10 becomes 7 and then 4.9;
    /// the item never lands exactly.
    /// </summary>
    public void UpdateMove()
    {
        //追赶目标本帧将要到达的位置
        transform.position = Vector3.Lerp(transform.position, target.position + Game.moveSpeed * Time.deltaTime, 0.3f);
    }

    public void Dispose()
    {
        isMoving = false;
        target = null;
        Go.killAllTweensWithTarget(transform);
        SafeObjPool<GameObject>.Put(PATHS[Type], transform.gameObject);
    }
}
