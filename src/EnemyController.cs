using UnityEngine;

public class EnemyController : MonoBehaviour
{
    public Transform player;
    public Rigidbody EnemyRigidbody;
    public float radius = 5f;
    public Vector3 offset;
    public float smoothSpeed = 0.125f;

    private void FixedUpdate()
    {
        // The Enemy will be active if the player will in his area
        if (Vector3.Distance(player.position, transform.position) <= radius)
        {
            // The enemy will move towards player
            var PlayerPosition = player.position;
            // The factor 0.125 × 0.02 = 0.0025 closes 0.25% of the gap each step, so the enemy
            // slows as it nears.
            var SmoothedPosition = Vector3.Lerp(transform.position, PlayerPosition, smoothSpeed * Time.fixedDeltaTime);
            transform.position = SmoothedPosition;

            // The enemy will face the player
            transform.LookAt(player);
        }
        
    }
}
