using UnityEngine;

public class Health : MonoBehaviour
{
    [SerializeField]
    private int maxHealth = 100;
    [HideInInspector]
    public int currentHealth = 100;
    // Switched on by Cheats
    [HideInInspector]
    public bool GodMode;

    // Start is called before the first frame update
    void Start()
    {
        currentHealth = maxHealth;
    }

    // Take damage unless god mode is on
    public void TakeDamage(int damage)
    {
        if (!GodMode)
        {
            currentHealth -= damage;
        }
    }
}
