/*
 * On trigger contact, Enemy-tagged objects are passed to EnemyGenerator for removal;
 * Obstacle-tagged objects are simply deactivated.
 */
using UnityEngine;

// Drone destroy obstacle.
public class Destroyer : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            EnemyGenerator.Instance.DestroyEnemy(other.gameObject);
        }
        else if (other.gameObject.CompareTag("Obstacle"))
        {
            other.gameObject.SetActive(false);
        }
    }
}
