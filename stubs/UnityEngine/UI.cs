// Stand-in for the Unity engine: UnityEngine.UI, only the base of the text components.
namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour { }
}
