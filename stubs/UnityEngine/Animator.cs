// Stand-in for the Unity engine: Animator (no controller graph or poses here: parameters, triggers and a current state per layer).
using System.Collections.Generic;

namespace UnityEngine
{
    public enum AnimatorControllerParameterType
    {
        Float = 1,
        Int = 3,
        Bool = 4,
        Trigger = 9
    }

    public class AnimatorControllerParameter
    {
        public string name;
        public AnimatorControllerParameterType type;
        internal bool boolValue;
    }

    public struct AnimatorStateInfo
    {
        internal string stateName;

        public bool IsName(string name) { return stateName == name; }
    }

    public class Animator : Behaviour
    {
        // Lists, not dictionaries, so that Instantiate copies them.
        List<AnimatorControllerParameter> listParam = new List<AnimatorControllerParameter>();
        List<string> listLayerState = new List<string>();

        public AnimatorControllerParameter[] parameters { get { return listParam.ToArray(); } }

        // No root motion here: the root keeps the object's own rotation and does not move.
        public Quaternion rootRotation { get { return transform.rotation; } }
        public Vector3 deltaPosition { get { return Vector3.zero; } }

        // Host hook: declares a parameter as the controller would (setting an unknown one declares it too).
        public void AddParameter(string name, AnimatorControllerParameterType type)
        {
            Param(name, type);
        }

        AnimatorControllerParameter Param(string name, AnimatorControllerParameterType type)
        {
            AnimatorControllerParameter p = listParam.Find(e => e.name == name);
            if (p == null)
            {
                p = new AnimatorControllerParameter { name = name, type = type };
                listParam.Add(p);
            }
            return p;
        }

        public void SetTrigger(string name) { Param(name, AnimatorControllerParameterType.Trigger).boolValue = true; }

        public void ResetTrigger(string name) { Param(name, AnimatorControllerParameterType.Trigger).boolValue = false; }

        // A bool or a trigger still set (a trigger stays set until reset: no transition consumes it here).
        public bool GetBool(string name)
        {
            AnimatorControllerParameter p = listParam.Find(e => e.name == name);
            return p != null && p.boolValue;
        }

        // Enters a state by name, as the host's stand-in for the controller's transitions.
        public void Play(string stateName, int layer = 0)
        {
            while (listLayerState.Count <= layer) listLayerState.Add(null);
            listLayerState[layer] = stateName;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            string stateName = layerIndex < listLayerState.Count ? listLayerState[layerIndex] : null;
            return new AnimatorStateInfo { stateName = stateName };
        }
    }
}
