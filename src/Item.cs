using UnityEngine;

/// <summary>
/// A road item: a coin, a magnet, a shield or a life. A magnet makes coins MoveTo the car.
/// </summary>
public class Item : MonoBehaviour
{
    public const int TYPE_COIN = 0;
    public const int TYPE_MAGNETIC = 1;
    public const int TYPE_GOD = 2;
    public const int TYPE_LIFE = 3;

    public int Type;
    public bool isMoving = false;
    private Transform target;

    public void MoveTo(Transform target)
    {
        this.target = target;
        isMoving = true;
    }

    /// <summary>A pulled item flies at 60 over the car's speed, so it always catches up.</summary>
    public void UpdateMove()
    {
        if (isMoving && target)
            transform.position = Vector3.MoveTowards(transform.position, target.position, (Game.moveSpeed.z + 60) * Time.deltaTime);
    }

    public bool HitTest(Bounds bounds)
    {
        BoxCollider box = GetComponent<BoxCollider>();
        return box.enabled && box.bounds.Intersects(bounds);
    }

    public void Dispose()
    {
        Destroy(gameObject);
    }
}
