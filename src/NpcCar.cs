using UnityEngine;

/// <summary>
/// The slower traffic ahead of the player's car.
/// </summary>
public class NpcCar : Car
{
    /// <summary>Fills the road up to Global.maxNpcCarNum cars, each 200 or more ahead of the player's car
    /// and 40 or more behind the one in front, in a random lane.</summary>
    public static void GenerateNpcCars()
    {
        while (activeCars.Count < Global.maxNpcCarNum)
        {
            float z = Game.mycar_transform.position.z + 200;
            foreach (Car car in activeCars)
            {
                if (car != null && car.transform.position.z + 40 > z)
                    z = car.transform.position.z + 40;
            }
            GameObject obj = Instantiate(Resources.Load("Car/NpcCar")) as GameObject;
            obj.transform.position = new Vector3(GameScene.LANES[Random.Range(0, GameScene.LANES.Length)], 0, z);
            NpcCar npc = obj.GetComponent<NpcCar>();
            npc.speed = Random.Range(25f, 45f);
            activeCars.Add(npc);
        }
    }
}
