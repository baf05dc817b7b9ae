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
        // Overkill and repeated hits at zero or below all call Die; Destroy happens at end of
        // frame, so extra hits that frame can spawn more corpses.
        if(currentHealth <= 0)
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
