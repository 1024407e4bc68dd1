/*
 * Spawns SpawnerGO copies at random points and uses only this object's rotation.
 */
using UnityEngine;

public class SpawnerScript : MonoBehaviour
{
    public GameObject SpawnerGO;

    // Use this for initialization
    void Start()
    {

    }


    public void MakeThingToSpawn()
    {
        // The position ignores this transform: x falls in -1..1 and y in 2..3.
        Instantiate(SpawnerGO, new Vector2(Random.Range(-1f, 1f), Random.Range(2f,3f)), transform.rotation);
}
}
