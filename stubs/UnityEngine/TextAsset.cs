// Stand-in for the Unity engine: TextAsset, a text file loaded as an asset.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        readonly string content;

        public TextAsset(string text) { content = text ?? string.Empty; }

        public string text { get { return content; } }
    }
}
