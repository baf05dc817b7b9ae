/*
 * Once enabled, counts down from alertTime, brightens detectionLight from 0 to 1 as time runs out,
 * and at zero sets BaseAlerted on the player's CharacterMovementScript.
 */
using UnityEngine;

public class EnemyAlert : MonoBehaviour
{
    public GameObject detectionLight;
    public float alertTime = 5f;
    private CharacterMovementScript cMS;
    private float currentAlertTimer;
    

    // Start is called before the first frame update
    void Start()
    {
        cMS = GameObject.FindGameObjectWithTag("Player").GetComponent<CharacterMovementScript>();
    }
    private void OnEnable()
    {
        // Re-enabling restarts the countdown and turns the light off.
        currentAlertTimer = alertTime;
        detectionLight.GetComponent<Light>().intensity = 0;
    } 

    // Update is called once per frame
    void Update()
    {
        currentAlertTimer -= Time.deltaTime;

        if (currentAlertTimer <= 0f)
        {
            AlertBase();
            // Held at zero, so the light stays at full and the base is alerted again every frame.
            currentAlertTimer = 0f;
        }

        // With alertTime 5 and 2 seconds left, intensity is 1 - 2/5 = 0.6.
        detectionLight.GetComponent<Light>().intensity = Mathf.Clamp01(1f - (currentAlertTimer / alertTime));
    }
    private void AlertBase()
    {
        cMS.BaseAlerted = true;
    }
}
