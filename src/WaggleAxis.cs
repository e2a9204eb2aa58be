/*
 * Rocks the object about z between offsetLow and offsetHigh degrees, added to its rotation on
 * wake, and at random frames reverses direction.
 */
using UnityEngine;

public class WaggleAxis : MonoBehaviour 
{
	public Vector3 offsetRotation;
	public Vector3 originalRotation;
	public float offsetHigh;
	public float offsetLow;
	public float sin;
	public float time;
	public float inversionChance = 0.001f;
	public float speed = 1;

	bool invert;
	void Awake()
	{
		originalRotation = transform.eulerAngles;
	}

	void Update()
	{
		// inversionChance is a per-frame probability, so its effect depends on frame rate.
		if(Random.value <= inversionChance)
		{
			invert = !invert;
		}

		if(invert)
		{
			time  -= Time.fixedDeltaTime * speed;
		}
		else
		{	
			time  += Time.fixedDeltaTime * speed;
		}
		time = time % 360;
		// The absolute sine repeats every 180 degrees of time: at 90 the offset is offsetHigh, and
		// at 0 or 180 it is offsetLow.
		sin = Mathf.Abs(Mathf.Sin(time * Mathf.Deg2Rad));
		offsetRotation.z = Mathf.Lerp(offsetLow, offsetHigh, sin);
		transform.rotation = Quaternion.Euler(originalRotation + offsetRotation);
	}
}
