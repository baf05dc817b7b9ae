using UnityEngine;

public class CharacterMovementScript : MonoBehaviour
{
    // Set by EnemyAlert once an enemy alerts the base, then every enemy treats the player as detected
    [HideInInspector]
    public bool BaseAlerted;
}
