/*
 * Lays out the scene in code for the host: a player with a camera and an aim target, an Enemies
 * parent holding two configured enemies and the path's waypoints, and six covers. Each mask is one
 * bit shifted by a layer constant. So the field of view and the cover search see only the cover
 * layer, enemy shots see only the player layer, and the player's camera sees only the enemy layer.
 * Corpse, investigation area and bullet come from Engine.Prefab and stay out of the scene until
 * copied. Build has to run before the first frame, which then awakes the scene objects it made.
 */
using UnityEngine;
using UnityEngine.AI;

// Lays out the scene in code, as a scene file would in Unity.
public static class Scene
{
    /// <summary>
    /// Masks are built as 1 &lt;&lt; layer, so a layer must stay below 32; the enemy layer 9 gives
    /// the mask 512.
    /// </summary>
    public const int PlayerLayer = 8, EnemyLayer = 9, CoverLayer = 10;

    // The player at the origin, looking along +z through the main camera.
    public static GameObject Player()
    {
        GameObject player = new GameObject("Player") { tag = "Player", layer = PlayerLayer };
        // The stub collider is a box sized by localScale, so the player is a 1 by 2 by 1 box
        // centred on his position, reaching from y = -1 to 1.
        player.transform.localScale = new Vector3(1f, 2f, 1f);
        player.AddComponent<Collider>();
        player.AddComponent<Health>();
        player.AddComponent<Cheats>().graphy = new GameObject("Graphy");
        player.AddComponent<CharacterMovementScript>();
        player.AddComponent<AudioSource>();
        Child(player, "AimTarget", new Vector3(0f, 0.5f, 0f)).tag = "EnemyAimTarget";
        GameObject camera = Child(player, "Camera", new Vector3(0f, 0.8f, 0f));
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        // The camera's ray tests only the enemy layer, so covers on their own layer never stop the
        // player's shots.
        camera.AddComponent<PlayerCamera>().layers = 1 << EnemyLayer;
        return player;
    }

    public static GameObject Enemies()
    {
        GameObject enemies = new GameObject("Enemies");
        EnemyManager manager = enemies.AddComponent<EnemyManager>();
        manager.enemyMinLimit = 1;
        manager.enemyMissionIsOffensive = true;
        return enemies;
    }

    // An enemy as the scene holds it: the scripts that the logic manager switches on start disabled.
    public static GameObject Enemy(GameObject enemies, Vector3 position)
    {
        GameObject enemy = new GameObject("Enemy") { tag = "Enemy", layer = EnemyLayer };
        enemy.transform.parent = enemies.transform;
        enemy.transform.position = position;
        enemy.transform.localScale = new Vector3(1f, 2f, 1f);
        enemy.AddComponent<Collider>();
        enemy.AddComponent<NavMeshAgent>();
        enemy.AddComponent<FieldOfView>().obstructionMask = 1 << CoverLayer;
        GameObject corpse = Engine.Prefab("Corpse");
        corpse.tag = "Corpse";
        enemy.AddComponent<EnemyHealth>().corpse = corpse;
        enemy.AddComponent<EnemyPatroler>();
        enemy.AddComponent<EnemyDetector>();
        GameObject area = Engine.Prefab("InvestigationArea");
        area.tag = "InvestigationArea";
        area.AddComponent<Collider>().isTrigger = true;
        enemy.AddComponent<EnemyInvestigator>().InvestigationArea = area;
        enemy.AddComponent<EnemyHearNoise>();
        enemy.AddComponent<EnemyLogicManager>();
        EnemyShooting shooting = enemy.AddComponent<EnemyShooting>();
        // Child takes a world position and stores it relative to the parent, so the fire point
        // follows the enemy; for the enemy at (0, 0, 18) it sits at (0, 0.6, 18.6), in front along
        // the unrotated +z.
        shooting.firePoint = Child(enemy, "FirePoint", position + new Vector3(0f, 0.6f, 0.6f)).transform;
        shooting.bulletPrefab = Engine.Prefab("Bullet");
        shooting.bulletPrefab.tag = "Bullet";
        shooting.bulletPrefab.AddComponent<Rigidbody>();
        shooting.layers = 1 << PlayerLayer;
        EnemyCoverManager cover = enemy.AddComponent<EnemyCoverManager>();
        cover.targetMask = 1 << CoverLayer;
        EnemyAlert alert = enemy.AddComponent<EnemyAlert>();
        alert.detectionLight = Child(enemy, "DetectionLight", position);
        alert.detectionLight.AddComponent<Light>();
        Child(enemy, "Canvas", position);
        // These three and the two below start disabled, so the engine sends them no Start or
        // Update. Once switched on after the enemy has awoken, they get OnEnable at once and Start
        // in the next frame.
        shooting.enabled = cover.enabled = alert.enabled = false;
        enemy.AddComponent<EnemyLookAtPlayer>().enabled = false;
        enemy.AddComponent<EnemyEngegament>().enabled = false;
        return enemy;
    }

    public static GameObject Cover(Vector3 position)
    {
        GameObject cover = new GameObject("Cover") { tag = "Cover", layer = CoverLayer };
        cover.transform.position = position;
        cover.transform.localScale = new Vector3(2f, 2f, 2f);
        cover.AddComponent<Collider>();
        cover.AddComponent<Cover>().collisionLayer = 1 << CoverLayer;
        return cover;
    }

    public static GameObject Child(GameObject parent, string name, Vector3 position)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.position = position;
        return child;
    }

    // The whole scene: the player, one enemy patrolling a path toward him, one patrolling the area
    // behind him, and covers at different distances around him.
    public static void Build()
    {
        Player();
        GameObject enemies = Enemies();
        EnemyPatroler path = Enemy(enemies, new Vector3(0f, 0f, 18f)).GetComponent<EnemyPatroler>();
        path.isPathPatrolling = true;
        // The waypoints hang under Enemies, not under the patrolling enemy, so they stay put while
        // it walks.
        path.target = new[] { Child(enemies, "Waypoint", new Vector3(0f, 0f, 10f)), Child(enemies, "Waypoint", new Vector3(8f, 0f, 14f)), Child(enemies, "Waypoint", new Vector3(-8f, 0f, 14f)) };
        Enemy(enemies, new Vector3(-12f, 0f, -12f)).GetComponent<EnemyPatroler>().isAreaPatrolling = true;
        // Their distances from the player at the origin range from about 8.1 for (-7, 0, 4) to
        // about 18.4 for (14, 0, 12).
        foreach (Vector3 position in new[] { new Vector3(6f, 0f, 6f), new Vector3(-7f, 0f, 4f), new Vector3(10f, 0f, -3f), new Vector3(-4f, 0f, -9f), new Vector3(3f, 0f, -14f), new Vector3(14f, 0f, 12f) })
        {
            Cover(position);
        }
    }
}
