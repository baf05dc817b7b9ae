using UnityEngine;

public class EnemyHealth : MonoBehaviour
{
    [SerializeField]
    private int maxHealth = 100;
    [HideInInspector]
    public int currentHealth = 100;
    public GameObject corpse;
    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
    }

    // Take damage and slowly die
    public void TakeDamage(int damage)
    {
        currentHealth -= damage;
        // Only the hit that ends its health calls Die, as Destroy waits for the end of the frame
        if(currentHealth <= 0 && currentHealth + damage > 0)
        {
            Die();
        }
    }
    
    private void Die()
    {
        Instantiate(corpse, transform.position, transform.rotation);
        Destroy(gameObject);
    }
}
