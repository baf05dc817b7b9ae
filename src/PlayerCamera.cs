using UnityEngine;

public class PlayerCamera : MonoBehaviour
{
    public int ammoInMagazine = 30;
    public int damage = 50;
    public float shotNoise = 2f; // Has to be above the enemies hearing limit to be heard
    public LayerMask layers;
    // Set by Cheats
    [HideInInspector]
    public bool infiniteAmmo;

    // Update is called once per frame
    void Update()
    {
        if (Input.GetButtonDown("Fire1"))
        {
            Shoot();
        }
    }

    private void Shoot()
    {
        if (ammoInMagazine <= 0 && !infiniteAmmo)
        {
            return;
        }
        if (!infiniteAmmo)
        {
            ammoInMagazine -= 1;
        }

        // Every enemy hears the shot, the closer to the player the louder
        foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
        {
            enemy.GetComponent<EnemyHearNoise>().HearNoise(shotNoise);
        }

        Ray ray = new Ray(transform.position, transform.forward);
        if (Physics.Raycast(ray, out RaycastHit hit, 100f, layers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.CompareTag("Enemy"))
            {
                hit.transform.GetComponent<EnemyHealth>().TakeDamage(damage);
            }
        }
    }
}
