/*
 * Holds a Transform reference that other code reads from this object.
 */
using UnityEngine;

public class ColliderDelegate: MonoBehaviour
{
    public Transform masterTF;
}
