// The host's part: Unity would load a scene and run its frames. Here the scene is laid out in code
// and the stand-in's frames are stepped for the given seconds (30 by default), printing once a
// second what each enemy thinks and the player's health.
using System;
using System.Globalization;
using UnityEngine;

float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 30f;
Scene.Build();
Health health = GameObject.FindWithTag("Player").GetComponent<Health>();
for (int second = 1; second <= seconds; second++)
{
    Engine.Run(1f);
    Console.WriteLine($"[{second} s] player health {health.currentHealth}");
    foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy"))
    {
        EnemyDetector detector = enemy.GetComponent<EnemyDetector>();
        Console.WriteLine($"  enemy at {enemy.transform.position}: currentDetectionTime {detector.currentDetectionTime:F2}, playerDetected {detector.playerDetected}, logicPoint {enemy.GetComponent<EnemyLogicManager>().logicPoint:F2}");
    }
}
