/*
 * Spawns a random number of copies of a prefab through Factory. With a zero delay it spawns all of
 * them at once; otherwise Update spawns one every delayTime seconds until the count is reached. It
 * can parent unpooled copies to itself and destroy itself when finished.
 */
using UnityEngine;

public class Dispenser : MonoBehaviour
{
    public GameObject item;
    public int minDispensed;
    public int maxDispensed;
    public float delayTime;

    public bool dispensing;
    public bool dispenseOnStart;
    public bool destroyOnCompletion;
    public bool dispenseChildren;

    private int numToDispense;
    private int numDispensed;
    private float timer;

	// Use this for initialization
	void Start ()
    {
        // Random.Range excludes its integer upper bound, so the +1 makes maxDispensed reachable.
        // For example, 2 and 4 give 2, 3 or 4.
        numToDispense = Random.Range(minDispensed, maxDispensed + 1);
	}
	
	// Update is called once per frame
	void Update ()
    {
        // This runs in the first Update, after Start has picked numToDispense.
        if (dispenseOnStart)
        {
            BeginDispensing();
            dispenseOnStart = false;
        }
        if (dispensing)
        {
            // The timer is carried over rather than reset, because Dispense adds delayTime to it;
            // overshoot in one frame shortens the next wait and keeps the average interval.
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                Dispense();
            }
        }
	}

    public void BeginDispensing()
    {
        dispensing = true;
        if (delayTime == 0)
        {
            // If you don't need a delayTime time, there is no point doing the update every time
            for (int i = 0; i < numToDispense; i++)
            {
                Factory.Instantiate(item, transform.position, transform.rotation);
            }
            dispensing = false;
            if (destroyOnCompletion)
            {
                GameObject.Destroy(gameObject);
            }
        }
        else
        {
            // The first item comes out at once, and the next one follows delayTime later.
            Dispense();
        }
    }

    private void Dispense()
    {
        GameObject tempObj = Factory.Instantiate(item, transform.position, transform.rotation);
        if (audio != null)
        {
            audio.PlayOneShot(audio.clip);
        }
        // A pooled item stays under its cache, which finds it there on release.
        if (dispenseChildren && Factory.GetCacheFromPrefab(item) == null)
        {
            tempObj.transform.parent = transform;
        }
        numDispensed++;
        timer += delayTime;
        // When numToDispense is 0, this never ends a delayed run, while the zero-delay loop spawns
        // nothing.
        if (numToDispense > 0 && numDispensed >= numToDispense)
        {
            dispensing = false;
            if (destroyOnCompletion)
            {
                Destroy(gameObject);
            }
        }
    }
}
