// Stand-ins for two drawing effects the game turns on: Standard Assets' Grayscale image effect (added to
// the camera in retro mode) and the Rain effect (enabled in rain mode). They draw nothing; drawing is the engine's.
namespace UnityStandardAssets.ImageEffects
{
    public class Grayscale : UnityEngine.MonoBehaviour
    {
        public UnityEngine.Shader shader;
    }
}

public class Rain : UnityEngine.MonoBehaviour { }
