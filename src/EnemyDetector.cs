/*
 * Keeps a countdown, currentDetectionTime, that heard noise and sight of the player shorten and
 * that recovers when neither applies; playerDetected is true while it is at or below zero, or when
 * the base is alerted.
 */
using UnityEngine;

public class EnemyDetector : MonoBehaviour
{
    [SerializeField] private float enemyDetectionTime = 5f;
    public float lookTime = 4.5f;
    private FieldOfView FOV;
    [HideInInspector]
    public bool playerDetected;
    [HideInInspector]
    public float currentDetectionTime;
    private CharacterMovementScript cMS;
    private EnemyHearNoise hN;
   
    // Start is called before the first frame update
    void Start()
    {
        FOV = GetComponent<FieldOfView>();
        hN = GetComponent<EnemyHearNoise>();
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
        currentDetectionTime = enemyDetectionTime;
        
    }

    // Update is called once per frame
    void Update()
    {
        Detection();

        if (cMS.BaseAlerted)
        {
            // Applied after Detection, so a base alert overrides the timer.
            playerDetected = true;
        }
    }
    private void Detection()
    {
        if(hN.noise > 0f && !playerDetected)
        {
            // Louder noise drains the timer faster, scaled by the noise value.
            currentDetectionTime -= Time.deltaTime * hN.noise;
        }

        if (FOV.canSeePlayer && !playerDetected)
        {
            currentDetectionTime -= Time.deltaTime * FOV.detectionLevel;

        }
        else if(!FOV.canSeePlayer && currentDetectionTime < enemyDetectionTime && !playerDetected && hN.noise < hN.noiseDampener)
        {
            // Recovers at 2 per second, so going from 1 back to 5 takes 2 seconds.
            currentDetectionTime += Time.deltaTime * 5f / 2.5f;
        }

        // Once detected, every branch above is skipped, so the timer stays at or below zero and
        // detection holds.
        if(currentDetectionTime <= 0)
        {
            playerDetected = true;
        }
        else
        {
            playerDetected = false;
        }
    }

}
