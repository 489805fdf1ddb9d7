/*
 * Adds at most one car per call, 150 to 250 ahead of the player on a random lane at speed 10 to
 * 25. It skips when activeCars, which counts every Car, is full or when that lane has a car within
 * 20.
 */
using UnityEngine;

/// <summary>
/// 前方车道上的普通车辆
/// </summary>
public class NpcCar : Car
{
    public NpcCar(Vector3 position, float speed)
        : base("Car/NpcCar", position, speed)
    {
    }

    /// <summary>
    /// 保持前方最多 Global.maxNpcCarNum 辆车
    /// </summary>
    public static void GenerateNpcCars()
    {
        if (activeCars.Count >= Global.maxNpcCarNum) return;
        float x = GameScene.LANES[Random.Range(0, GameScene.LANES.Length)];
        float z = Game.mycar_transform.position.z + Random.Range(150f, 250f);
        foreach (Car car in activeCars)
        {
            Vector3 p = car.transform.position;
            if (p.x == x && Mathf.Abs(p.z - z) < 20f) return;//同一车道上太近
        }
        new NpcCar(new Vector3(x, 0, z), Random.Range(10f, 25f));
    }
}
