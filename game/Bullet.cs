using UnityEngine;

public class Bullet : MonoBehaviour
{ 

    public float lifeTime;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        lifeTime -= Time.deltaTime;

        // A lifeTime of zero or less destroys the bullet on its first frame.
        if (lifeTime <= 0)
        {
            Destroy(gameObject);
        }
    }
    void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.gameObject.name);
    }
   
}
