using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyLogicManager : MonoBehaviour
{
    private FieldOfView fov;
    private EnemyHealth eH;
    private EnemyPatroler eP;
    private EnemyDetector eD;
    private EnemyInvestigator eI;
    private EnemyShooting eS;
    private EnemyCoverManager eC;
    private EnemyLookAtPlayer eLP;
    private EnemyEngegament eE;
    private EnemyHearNoise eHN;
    private EnemyAlert eA;
    private Health pH;
    private EnemyManager eM;
    private Cheats pC;
    private CharacterMovementScript cMS;

    public float cowardness = 1f;
    public float logicPoint;
    private float coverTargetPoint;
    
    // bools used in order to make life easier for the dynamic enemies, in order to readjust the behaviour
    public bool Health;
    public bool BigPlayerHealth;
    public bool numbers;
    public bool seePlayer;
    public bool close;
    public bool offensiveOrders;
    public bool hasCover;
    public bool hadReinforcements;

    // Start is called before the first frame update
    void Start()
    {
        GetReferances();
        // Cowardness is rolled once per enemy and multiplies every logicPoint.
        SetCowerdness();

        // Enabling all scripts first then doing the Logic manager
        fov.enabled = true;
        eH.enabled = true;
        eD.enabled = true;
        eI.enabled = true;
        eP.enabled = true;
        eHN.enabled = true;
        // Decisions start one second later; until then only Update and General run.
        StartCoroutine(BehaviorDecisionRoutine());
        
    }
    private void GetReferances()
    {
        fov = GetComponent<FieldOfView>();
        eH = GetComponent<EnemyHealth>();
        eP = GetComponent<EnemyPatroler>();
        eD = GetComponent<EnemyDetector>();
        eI = GetComponent<EnemyInvestigator>();
        eS = GetComponent<EnemyShooting>();
        eC = GetComponent<EnemyCoverManager>();
        eLP = GetComponent<EnemyLookAtPlayer>();
        eE = GetComponent<EnemyEngegament>();
        eHN = GetComponent<EnemyHearNoise>();
        eA = GetComponent<EnemyAlert>();
        eM = GetComponentInParent<EnemyManager>();
        pH = GameObject.FindWithTag("Player").GetComponent<Health>();
        pC = GameObject.FindWithTag("Player").GetComponent<Cheats>();
        cMS = GameObject.FindWithTag("Player").GetComponent<CharacterMovementScript>();
    }

    private void SetCowerdness()
    {
        // So all the enemies don't act the same way
        cowardness = Random.Range(0.5f, 1.5f);
    }

    // Update is called once per frame
    void Update()
    {
        DEBUG();
        General();

        if (!eD.playerDetected && !cMS.BaseAlerted) // Investigation Checker
        {
            // Investigation starts once suspicion passes lookTime, and investigationCompleted
            // stops it from restarting every frame. fov.target must be set or the call fails.
            if (eD.currentDetectionTime < eD.lookTime && eI.investigationCompleted && !eD.playerDetected)
            {
                eP.enabled = false;
                eP.agent.isStopped = true;
                eI.Investigate(fov.target);
                // The agent is stopped for this frame only; the patroler stays disabled until the
                // investigation completes.
                return;
            }
            eP.agent.isStopped = false;
            eP.enabled = eI.investigationCompleted;
        }
    }

    private void DEBUG()
    {
        // Only used for the DEBUG script to know what to display and etc. whether they have over 50 health or not for example
        if(eH.currentHealth >= 70)
        {
            Health = true;

        }
        if (eH.currentHealth <= 30)
        {
            Health = false;

        }
        if (pH.currentHealth >= 70)
        {
            BigPlayerHealth = true;
        }
        if (pH.currentHealth <= 30)
        {
            BigPlayerHealth = false;
        }
        if (eM.enemyAmount >= eM.enemyMinLimit)
        {
            numbers = true;
        }
        if(eM.enemyAmount <= eM.enemyMinLimit)
        {
            numbers = false;
        }
        if (fov.canSeePlayer)
        {
            seePlayer = true;
        }
        if (!fov.canSeePlayer)
        {
            seePlayer = false;
        }
        if(fov.distanceToTarget >= 15f)
        {
            close = false;
        }
        if(fov.distanceToTarget < 15f)
        {
            close = true;
        }
        if (eM.enemyMissionIsOffensive)
        {
            offensiveOrders = true;
        }
        if(!eM.enemyMissionIsOffensive)
        {
            offensiveOrders = false;
        }
        if (eC.collidersFound.Length > 4)
        {
            hasCover = true;
        }
        if (eC.collidersFound.Length <= 4)
        {
            hasCover = false;
        }
        // Never reset here, so it stays true once set.
        if (eM.recentlyHadReinforcements)
        {
            hadReinforcements = true;
        }
    }

    private IEnumerator BehaviorDecisionRoutine()
    {
        while (true)
        {
            // Recalculates the behaviour every second so it doesn't need to be calculated every frame since it would be a waste of performance
            yield return new WaitForSeconds(1f);
            // Reset each tick so the scores do not accumulate between seconds.
            logicPoint = 0;
            BehaviourCalculator();
        }
        
    }

    // All it does it add or remove amounts of decisions
    private void BehaviourCalculator()
    {
        // all this does it go through each call each checks for how much it adds or substracts depending what's true or false then in the end passes on the depended logicPoint whether it should be Offensive or Defensive
        if(eH.currentHealth >= 70)
        {
            logicPoint+= 7f;
           
        }
        if (eH.currentHealth <= 30)
        {
            logicPoint-=7f;
              
        }
        if (pH.currentHealth >= 70)
        {
            logicPoint -= 2f;
        }
        if (pH.currentHealth <= 30)
        {
            logicPoint += 2f;
        }
        // When enemyAmount equals enemyMinLimit, both this and the next check fire and cancel out.
        if (eM.enemyAmount >= eM.enemyMinLimit)
        {
            logicPoint += 4f;
        }
        if (eM.enemyAmount <= eM.enemyMinLimit)
        {
            logicPoint-=4f;
        }
        if (fov.canSeePlayer)
        {
            logicPoint += 3f;
        }
        if (!fov.canSeePlayer)
        {
            logicPoint -= 3f;
        }
        if (fov.distanceToTarget >= 15f)
        {
            logicPoint -= 6f;
        }
        if (fov.distanceToTarget < 15f)
        {
            logicPoint += 6f;
        }
        // More than 10 nearby covers favour defence, while 10 or fewer add to offence.
        if (eC.collidersFound.Length > 10)
        {
            logicPoint -= 5f;
        }
        if (eC.collidersFound.Length <= 10)
        {
            logicPoint += 5f;
        }
        if (!eM.enemyMissionIsOffensive)
        {
            logicPoint -= 3f;
        }
        if (eM.recentlyHadReinforcements)
        {
            logicPoint += 4f;
        }
        if (pC.OverrideLogicManager)
        {
            // The cheat replaces the summed score but is still scaled by cowardness below.
            logicPoint = pC.customLogicPoint;
        }
        // For example, a sum of 10 with cowardness 0.8 gives 8, which means offence.
        logicPoint *= cowardness;
        DecideBehaviour();
    }

    private void General()
    {
        // A few scripts that neither the offensive nor the defensive behaviour should remove since they act like everyone else.
        eS.enabled = eD.playerDetected;
        eLP.enabled = fov.canSeePlayer || eD.currentDetectionTime < eD.lookTime;
        eA.enabled = eD.playerDetected;
        
    }

    private void DecideBehaviour()
    {
        // if it detects the player then decide offensive or defensive action both on going and wont stop unless death
        if(eD.playerDetected || cMS.BaseAlerted)
        {
            // Zero counts as defensive.
            if(logicPoint > 0)
            {
                Offensive();
            }
            else
            {
                Defensive();
            }
            // Detection and noise are turned off, freezing eD.playerDetected at its current value
            // for General and the next decision.
            eI.enabled = false;
            eP.enabled = false;
            eD.enabled = false;
            eHN.enabled = false;
            eC.enabled = true;
        }
    }

    private void Offensive()
    {
        // if it decides on majority offensive: engage with the player.
        Debug.Log("Offensive");
        // The logicPoint is positive here, since Offensive only runs when it is above zero, so the
        // else branch is the one used.
        if (logicPoint < 0) // can only have positive engage time, thats why we negate it
        { 
            eE.engagementTime = -logicPoint * 1.5f;             // making it so that the higher The cowardness or logic point the more it wants to look at thier opponent
        }
        else
        {
            eE.engagementTime = logicPoint * 1.5f;
        }
        // engaging with the player for a certain time and when finished set the logic point to positive in order to be able to subtitute that position and go and look for a cover with which a number of points based on it's enemydisatance to the plyaer
        eE.enabled = true;
        if (eE.finishedEngaging)
        {
            eE.enabled = false;
            coverTargetPoint = logicPoint;
            eC.MoveToCover(coverTargetPoint);
        }

    }

    private void Defensive()
    {
        // if it decides on majority defensive: find cover.
        Debug.Log("Defensive");
        eE.enabled = false;
        // Negated so the target distance is positive; a logicPoint of -6 aims for cover about 6
        // units from the player.
        coverTargetPoint = -logicPoint;
        eC.MoveToCover(coverTargetPoint);
    }
}
