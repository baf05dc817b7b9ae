using UnityEngine;

public class EnemyHearNoise : MonoBehaviour
{
    [Header("Sound")]
// How loud something has to be before the enemy hears it remember the closer the louder would be and the more volume, the more it would be heard on scale
    public float hearingLimit = 1f;

    // how much the enemy hears it
    public float noiseDampener = 0.25f;
    public float noise;
    public void HearNoise(float noiseAmount)
    {
        // Defining the player, and how close they are to us
        var playerPosition = GameObject.FindWithTag("Player").transform.position;
        var distanceFromObject = Vector3.Distance(transform.position, playerPosition);

        // Limiting how far they can detect far shooting player and close listening enemy
        if (noiseAmount > hearingLimit)
        {
            // Falls off with the player's distance, not the noise source's: 4 units from the
            // player with an amount of 2 gives 2/4*0.25 = 0.125. Zero distance divides by zero.
            noise = noiseAmount / distanceFromObject * noiseDampener; 
        }
        else
        {
            // Noise is overwritten on each call and never decays on its own.
            noise = 0f;
        }
    }
}
