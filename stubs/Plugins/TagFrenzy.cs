// Stand-in for the TagFrenzy plug-in: multi-tag lookup over the engine's tags.
using System.Collections.Generic;
using UnityEngine;

namespace TagFrenzy
{
    public enum Tags
    {
        MasterCanvas,
        TPSCamera,
        MainAvatar,
    }

    public enum TagMatch
    {
        Or,
    }

    public static class MultiTag
    {
        /// <summary>Active objects whose tag is the tag's name; empty when none.</summary>
        public static List<GameObject> FindGameObjectsWithTags(Tags tag, TagMatch match = TagMatch.Or)
        {
            List<GameObject> found = new List<GameObject>();
            foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
            {
                if (go.tag == tag.ToString())
                {
                    found.Add(go);
                }
            }
            return found;
        }
    }
}
