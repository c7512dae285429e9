/*
 * When the player enters this trigger, places a random locationPart prefab lenght4Spawn units
 * further along z, then destroys this segment 20 seconds later, so track is added ahead and
 * removed behind.
 */
using UnityEngine;

public class Spawner : MonoBehaviour {

    public GameObject[] locationPart;
    int rand;
    Vector3 vectorPlus;
    public float lenght4Spawn;

    
    void OnTriggerEnter(Collider c)
    {
        if (c.gameObject.tag == "Player")
        {
            
            rand = Random.Range(0, locationPart.Length);
            vectorPlus = new Vector3(transform.position.x, transform.position.y, transform.position.z + lenght4Spawn);
            Instantiate(locationPart[rand], vectorPlus, transform.rotation);


            Destroy(gameObject, 20f);
         
        }
    }
}
