/*
 * Moves left at speed units a second and destroys itself once broken or past leftEdge. Starting at
 * x 1.3 with speed 2, it passes -2 after 1.65 s.
 */
using UnityEngine;

public class EnemyMisilBehavior : MonoBehaviour {

    public enum State { entire, broken };

    public State state = State.entire;

    [SerializeField] float speed = 2f;
    [SerializeField] float leftEdge = -2f;

    void Update () {
        transform.position = new Vector3(transform.position.x - speed * Time.deltaTime, transform.position.y, 0);

        if (state == State.broken || transform.position.x < leftEdge) {
            Destroy(gameObject);
        }
    }
}
