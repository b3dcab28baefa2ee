// Stand-in for Unity's UI package (UnityEngine.UI), not Unity's code: one type, so that its namespace exists.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour { }
}
