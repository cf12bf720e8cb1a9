// Stand-in for the engine's text and camera packages: texts that only hold their strings, and a
// camera shake that does nothing, since nothing here is drawn.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public string text = "";
    }

    public class TMP_InputField : Component
    {
        public string text = "";
    }
}

namespace Cinemachine
{
    public class CinemachineImpulseSource : Component
    {
        public void GenerateImpulseAt(Vector3 position, Vector3 velocity)
        {
        }
    }
}
