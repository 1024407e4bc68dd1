/*
 * Spawns a copy of SpawnerGO at this object's position and rotation each time MakeThingToSpawn is
 * called.
 */
using UnityEngine;

public class SpawnerPlayerPower : MonoBehaviour
{
    public GameObject SpawnerGO;
    // Use this for initialization


    public void MakeThingToSpawn()
    {
        Instantiate(SpawnerGO, transform.position, transform.rotation);
}
}
