/*
 * Loads the scene at build index 2 when Mission1 is called.
 */
using UnityEngine.SceneManagement;
using UnityEngine;

public class MissionOneScript : MonoBehaviour
{
    public void Mission1()
    {
        SceneManager.LoadScene(2);
    }
}
