using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A car in the traffic. The static list holds the cars on the road; they drive on at their own
/// speed and go once they fall behind.
/// </summary>
public class Car : MonoBehaviour
{
    public static readonly List<Car> activeCars = new List<Car>();
    public float speed;

    /// <summary>Moves the cars on and drops those behind minZ.</summary>
    public static void UpdateActiveCars(float minZ)
    {
        for (int i = activeCars.Count - 1; i >= 0; --i)
        {
            Car car = activeCars[i];
            if (car != null)
                car.transform.position += Vector3.forward * car.speed * Time.deltaTime;
            if (car == null || car.transform.position.z < minZ)
            {
                if (car != null)
                    Destroy(car.gameObject);
                activeCars.RemoveAt(i);
            }
        }
    }

    public static bool HitTestWithActiveCars(BoxCollider collider)
    {
        foreach (Car car in activeCars)
        {
            if (car != null && car.GetComponent<BoxCollider>().bounds.Intersects(collider.bounds))
                return true;
        }
        return false;
    }

    public static void ClearActiveCars()
    {
        foreach (Car car in activeCars)
        {
            if (car != null)
                Destroy(car.gameObject);
        }
        activeCars.Clear();
    }
}
