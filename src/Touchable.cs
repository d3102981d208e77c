using UnityEngine;

/// <summary>
/// Base of the touch widgets (Dragable): a plain component the pointer handlers are added to.
/// </summary>
public class Touchable : MonoBehaviour
{
}
