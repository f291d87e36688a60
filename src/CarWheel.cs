/*
 * Spins each listed wheel about its local forward axis in step with the car's forward speed.
 */
using UnityEngine;

using IceEngine.Extensions;

public class CarWheel : MonoBehaviour
{
	public Transform[] wheels;
	void FixedUpdate ()
	{
		float delta = Time.fixedDeltaTime * Game.moveSpeed.z * 0.15f;
		for(int i=wheels.Length-1; i>=0;--i)
			wheels[i].RotateAroundLocal(Vector3.forward,delta);
	}
}
