/*
 * Holds a rotatable flag and a sprite object as data, with no behaviour.
 */
using UnityEngine;

public class ShowOnMiniMap : MonoBehaviour
{
    public bool rotatable;
    public GameObject spriteToShow;
}
