using UnityEngine;

public class CarWheel : MonoBehaviour
{
	public Transform[] wheels;
	private void FixedUpdate()
	{
		// Spin per physics step scales with forward speed, e.g. 0.02 s × z 10 × 0.15 = 0.03.
		float angle = Time.fixedDeltaTime * Game.moveSpeed.z * 0.15f;
		for (int i = this.wheels.Length - 1; i >= 0; i--)
		{
			this.wheels[i].RotateAroundLocal(Vector3.forward, angle);
		}
	}
}
