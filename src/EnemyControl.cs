/*
 * Once activated, copies misilPrefab at the enemy's position every throwInterval seconds, the
 * first after one interval. The enemy loses 10 health for each trigger contact with a PlayerPower,
 * so 100 falls to 0 after ten hits.
 */
using UnityEngine;

public class EnemyControl : MonoBehaviour {

    public int health = 100;

    [SerializeField] GameObject misilPrefab;
    [SerializeField] float throwInterval = 1.5f;

    public void Activate () {
        InvokeRepeating("ThrowMisil", throwInterval, throwInterval);
    }

    public void Deactivate () {
        CancelInvoke("ThrowMisil");
    }

    void ThrowMisil () {
        Instantiate(misilPrefab, transform.position, Quaternion.identity);
    }

    void OnTriggerEnter2D (Collider2D coll) {
        if (coll.gameObject.GetComponent<PlayerPower>() != null) {
            health -= 10;
            Debug.Log("enemy health: " + health);
        }
    }
}
