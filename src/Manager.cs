using UnityEngine;

public abstract class Manager : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public virtual void Reset()
    {

    }

    public virtual void Shutdown()
    {

    }

    public virtual void Startup()
    {

    }
}
