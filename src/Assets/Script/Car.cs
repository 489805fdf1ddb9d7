/*
 * Road cars. Each new Car takes its object from the pool (or a new instance of the prefab at path)
 * through GameScene.Spawn, places it and joins the static activeCars list. UpdateActiveCars moves
 * every listed car forward each frame and passes the cars that fall behind to Dispose, as
 * ClearActiveCars does for all of them; Dispose takes the car off the list and returns its object
 * to the pool under the same path.
 */
using UnityEngine;
using System.Collections.Generic;
using IceEngine.Utils;

/// <summary>
/// 路上的车辆，静态列表保存正在行驶的车
/// </summary>
public class Car
{
    protected static readonly List<Car> activeCars = new List<Car>();
    private readonly string path;
    public readonly Transform transform;
    private readonly BoxCollider collider;
    public float speed;

    public Car(string path, Vector3 position, float speed)
    {
        this.path = path;
        this.speed = speed;
        transform = GameScene.Spawn(path).transform;
        transform.position = position;
        collider = transform.GetComponent<BoxCollider>();
        activeCars.Add(this);
    }

    /// <summary>
    /// 移动车辆，回收落在 z 后面的车
    /// </summary>
    public static void UpdateActiveCars(float z)
    {
        // The loop walks backwards because Dispose removes the car from activeCars; a forward loop
        // would skip the car after each one removed.
        for (int i = activeCars.Count - 1; i >= 0; i--)
        {
            Car car = activeCars[i];
            if (car.transform.position.z < z)
            {
                car.Dispose();
            }
            else
            {
                // Speed is in units per second along +z: speed 20 at 0.02 s a frame moves the car
                // 0.4.
                car.transform.position += new Vector3(0, 0, car.speed * Time.deltaTime);
            }
        }
    }

    public static bool HitTestWithActiveCars(Collider other)
    {
        foreach (Car car in activeCars)
        {
            if (car.collider.bounds.Intersects(other.bounds)) return true;
        }
        return false;
    }

    public static void ClearActiveCars()
    {
        for (int i = activeCars.Count - 1; i >= 0; i--)
        {
            activeCars[i].Dispose();
        }
    }

    public void Dispose()
    {
        activeCars.Remove(this);
        SafeObjPool<GameObject>.Put(path, transform.gameObject);//对象池不收已销毁的车
    }
}
