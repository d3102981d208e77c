/*
 * Accessing FireBaseCrl.Ins creates it on a GameObject named FireBaseCrl.
 */
using UnityEngine;

public class FireBaseCrl : AutoGenManagers<FireBaseCrl>
{
    

}
