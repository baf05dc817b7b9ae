using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShooting : MonoBehaviour
{
    private Health playerHealth;
    public Transform firePoint;
    public GameObject bulletPrefab;
    public float shootingRate = 0.2f;
    private float currentShootingRate;
    public LayerMask layers;
    private FieldOfView FOV;
    private int ammoInMagazine = 30;
    public int magazineSize = 30;
    public float reloadTime = 3f;
    private Cheats cheats;

    public int bulletDamage = 50;

    public float recoil = 0.2f;
    private GameObject enemyAimTarget;
    private AudioSource src;
    private Vector3 firePointOrigin;
    private bool reloading;
    public AudioClip enemyShotSound1;

    // Start is called before the first frame update
    void Start()
    {
        src = GameObject.FindWithTag("Player").GetComponent<AudioSource>();
        playerHealth = GameObject.FindWithTag("Player").GetComponent<Health>();
        FOV = GetComponent<FieldOfView>();
        cheats = GameObject.FindWithTag("Player").GetComponent<Cheats>();
        enemyAimTarget = GameObject.FindWithTag("EnemyAimTarget");
        firePointOrigin = firePoint.localPosition;
    }
    void FixedUpdate()
    {
        // Shoot if there's line of sight of the player (Player is alive, has ammo for shooting , able to see the player and currentshootingcooldown is 0)
        if (playerHealth.currentHealth > 0 && ammoInMagazine > 0 && currentShootingRate <= 0 && FOV.canSeePlayer)
        {
            if (!cheats.EnemiesNoRecoil)
            {
                Recoil();
            }
            
            Shoot();
            AimAtPlayer();
            currentShootingRate = shootingRate;
            ammoInMagazine -= 1;
        }
        
        // Reload if out of ammo
        if (ammoInMagazine <= 0 && !reloading)
        {
            StartCoroutine(Reload());
        }

        // Shooting Cooldown if exists while not shooting
        if (currentShootingRate > 0)
        {
            currentShootingRate -= Time.deltaTime;
        }
        

    }

    private void Recoil()
    {
        // Setting the init of the firepoint position so the raycast is always at its imposed position. Since recoil is randomized it should be adjusted in real time
        float recoilOffsetX = Random.Range(-recoil, recoil);
        float recoilOffsetY = Random.Range(-recoil, recoil);

        firePoint.localPosition = firePointOrigin;
        firePoint.position = new Vector3(firePoint.position.x+recoilOffsetX, firePoint.position.y+recoilOffsetY, firePoint.position.z);
    }

    private void AimAtPlayer()
    {
        // Slowly Lock onto the enemies.
        Quaternion desiredRotation = Quaternion.LookRotation((enemyAimTarget.transform.position - firePoint.position).normalized);
        firePoint.rotation = Quaternion.RotateTowards(firePoint.rotation, desiredRotation, 30f * Time.deltaTime); // turns towards player at a certain speed to simulate slow motions
    }

    private void Shoot()
    {
        // Sound and debug lines

        src.PlayOneShot(enemyShotSound1);
        // The ray goes straight to the aim target and ignores firePoint's rotation, so recoil
        // moves only its origin.
        Ray ray = new Ray(firePoint.position, enemyAimTarget.transform.position - firePoint.position); // debug ray having the right decliration and being redirected everytime the enemy is aiming at the player
        // shooting and hit chance
        if (Physics.Raycast(ray, out RaycastHit hit, 100f, layers, QueryTriggerInteraction.Ignore))
        {
            if (hit.transform.CompareTag("Player"))
            {
                hit.transform.GetComponent<Health>().TakeDamage(bulletDamage);
            }
        }
        // Visual bullet prefab generation
        GameObject bullet = Instantiate(bulletPrefab, firePoint.position, transform.rotation);
        Destroy(bullet, 2f);
        bullet.GetComponent<Rigidbody>().AddForce(ray.direction * 100f, ForceMode.Impulse);
    }

    // Reload Corotine
    public IEnumerator Reload()
    {
        reloading = true;
        yield return new WaitForSeconds(reloadTime);
        ammoInMagazine = magazineSize;
        reloading = false;
    }
    
}
