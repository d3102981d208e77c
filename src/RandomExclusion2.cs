/*
 * Holds a Collider reference as data only; it has no behaviour.
 */
using UnityEngine;

public class RandomExclusion2 : MonoBehaviour
{
    public Collider usedCol;
}
