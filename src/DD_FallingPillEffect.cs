/*
 * Spawns falling pills at random points from a bounds helper, one per expiring timer, with gaps
 * drawn between minSpawnTime and maxSpawnTime. Each spawned billboard is given this camera. A
 * non-negative itemLimit caps the count.
 */
using UnityEngine;

public class DD_FallingPillEffect : MonoBehaviour {

	private float spawnTimer;
	public GameObject fallingPillPrefab;
	public RandomPointInBounds randomPoint;
	public float minSpawnTime = .2f;
	public float maxSpawnTime = .5f;
	public UnityEngine.Camera camera;
	public AudioClip dispenseSound;
	public int itemLimit = -1;
	public float soundTimeDelay = .2f;

	private int itemsSpawned;
	public bool disableOnEnd;

	private float soundTimer;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// spawnTimer starts at zero, so the first pill spawns on the first frame.
		spawnTimer -= (Time.deltaTime);

		if(spawnTimer <= 0)
		{
			if(itemLimit < 0 || itemsSpawned < itemLimit)
			{
				SpawnPill();

				// Adding to the timer, rather than resetting it, keeps any overshoot from a long
				// frame and shortens the next gap. At most one pill spawns per frame.
				spawnTimer += Random.Range(minSpawnTime,maxSpawnTime);
				itemsSpawned++;
				// With no limit (itemLimit below 0) the object is never hidden.
				if(itemLimit >= 0 && itemsSpawned >= itemLimit && disableOnEnd)
				{
					gameObject.SetActive(false);
				}

			}
		}
	}

	private void SpawnPill()
	{
		GameObject fallingPill = Factory.Instantiate(fallingPillPrefab, randomPoint.GetRandomPoint(), Quaternion.identity);

		fallingPill.GetComponentInChildren<Billboard>().m_Camera = camera;
	}
}
