/*
 * Every frame, copies this component's inspector toggles onto the game: the global time scale,
 * GodMode on the Health component of this object, infinite ammo on the PlayerCamera of the
 * MainCamera-tagged object, the graphy object's active state, and the "Canvas" child of every
 * Enemy-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cheats : MonoBehaviour
{
    private Health health;
    private GameObject[] enemies;
    private PlayerCamera gun;
    public float timeScale = 1f;
    public GameObject graphy;
    public bool GodMode;
    public bool EnemyDebugMod;
    public bool InfiniteAmmo;
    public bool DebugMode;
    public bool EnemiesNoRecoil;
    public bool OverrideLogicManager;
    public float customLogicPoint;

    void Start()
    {
        health = GetComponent<Health>();
        gun = GameObject.FindWithTag("MainCamera").GetComponent<PlayerCamera>();
    }

    void Update()
    {
        // Written every frame, so any other change to Time.timeScale is overwritten by this field.
        Time.timeScale = timeScale;

        if (health != null)
        {
            health.GodMode = GodMode;
        }

        // Enemies are searched again each frame, so ones spawned later are included too.
        enemies = GameObject.FindGameObjectsWithTag("Enemy");

        foreach (GameObject enemy in enemies)
        {
            ToggleEnemyCanvas(enemy, EnemyDebugMod);
        }

        if (InfiniteAmmo)
        {
            gun.infiniteAmmo = true;
        }
        else
        {
            gun.infiniteAmmo = false;
        }

        graphy.SetActive(DebugMode);

    }
    void ToggleEnemyCanvas(GameObject enemy, bool debugMode)
    {
        if (enemy == null)
        {
            return;
        }

        // Find only looks at direct children named "Canvas"; enemies without one are skipped.
        Transform canvasTransform = enemy.transform.Find("Canvas");

        if (canvasTransform == null)
        {
            return;
        }

        GameObject canvas = canvasTransform.gameObject;

        if (canvas == null)
        {
            return;
        }

        canvas.SetActive(debugMode);
    }


}
