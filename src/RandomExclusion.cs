/*
 * Holds a BoxCollider reference as data only; it has no behaviour.
 */
using UnityEngine;

public class RandomExclusion : MonoBehaviour
{
    public BoxCollider boxCol;
}
