using UnityEngine;

/// Vector helpers.
public static class VectorUtility
{
	/// Positive when p is on t's right, negative on its left.
	public static float HalfSpaceTest(Transform t, Vector3 p)
	{
		return Vector3.Dot(p - t.position, t.right);
	}

	/// Each angle brought into (-180, 180].
	public static Vector3 NormalizeAngle(Vector3 angles)
	{
		return new Vector3(NormalizeAngle(angles.x), NormalizeAngle(angles.y), NormalizeAngle(angles.z));
	}

	private static float NormalizeAngle(float a)
	{
		a = a % 360f;
		if (a > 180f)
			a -= 360f;
		else if (a <= -180f)
			a += 360f;
		return a;
	}

	/// A random direction, each axis scaled by its factor (0 removes it), of the given magnitude.
	public static Vector3 GetRandomVectorMag(float x, float y, float z, float magnitude)
	{
		Vector3 v = new Vector3(Random.Range(-1f, 1f) * x, Random.Range(-1f, 1f) * y, Random.Range(-1f, 1f) * z);
		return v.normalized * magnitude;
	}
}
