using UnityEngine;

public class EnemyManager : MonoBehaviour
{
    public float enemyAmount;

    public float enemyMinLimit;

    public bool enemyMissionIsOffensive;

    public bool recentlyHadReinforcements;


    // Update is called once per frame
    void Update()
    {
        EnemyAmountCalculator();
    }
    public void EnemyAmountCalculator() // Just counting the amount of enemies
    {
        // Counts every Enemy-tagged object in the scene, not just this manager's children.
        enemyAmount = GameObject.FindGameObjectsWithTag("Enemy").Length;
    }
}
