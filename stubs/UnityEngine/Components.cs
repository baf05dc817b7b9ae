// A plain stand-in for the Unity engine, which can't run here: camera, light and sound.
namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // The camera on the active object tagged MainCamera.
        public static Camera main { get { return GameObject.FindWithTag("MainCamera")?.GetComponent<Camera>(); } }
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        // How many clips were played, for the host to read.
        public int clipsPlayed { get; private set; }
        public void PlayOneShot(AudioClip clip) { clipsPlayed++; }
    }
}
