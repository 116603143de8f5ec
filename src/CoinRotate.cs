/*
 * Spins a pickup, and when the player touches it, adds points chosen by the pickup's own tag to
 * the shared coin total, plays a sound, spawns a particle effect and removes itself.
 */
using UnityEngine;

public class CoinRotate : MonoBehaviour
{
    public float zRotateSpeed = 40f;

    public AudioManager audioManager;
    public GameObject GoldParticle;

    void Start()
    {
        // Replaces any manager assigned in the inspector.
        audioManager = FindFirstObjectByType<AudioManager>();
    }

    private void FixedUpdate()
    {
        transform.Rotate(0f, zRotateSpeed, 0f);
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // A coin with none of these tags adds nothing but is still collected.
            if (CompareTag("TenPoints"))
            {
                PlayerMovement.CoinsCollected += 10;
            }
            else if (CompareTag("TwentyPoints"))
            {
                PlayerMovement.CoinsCollected += 20;
            }
            else if (CompareTag("ThirtyPoints"))
            {
                PlayerMovement.CoinsCollected += 30;
            }
            audioManager.Play("CoinHit");

            Instantiate(GoldParticle, transform.position, Quaternion.identity);

            Destroy(gameObject);
        }
    }
}
