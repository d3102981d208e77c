// Stand-in for the Unity engine: Sprite, a 2D image (no pixels here; a named placeholder).
namespace UnityEngine
{
    public class Sprite : Object
    {
    }
}
