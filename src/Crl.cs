/*
 * Lazily finds the component T on a child named exactly like T's class, searching under the first
 * object tagged MasterCanvas and then under the one tagged ControllerContainer.
 */
using TagFrenzy;
using UnityEngine;

public class Crl <T>: MonoBehaviour
{
	private static T ins;
	public static T Ins
	{
		get
		{
            if (ins == null)
            {
                var masterCanvas = MultiTag.FindGameObjectsWithTags(Tags.MasterCanvas, TagMatch.Or) [0];

                // new technique to support input prefabs
                var className = typeof(T).Name;
                // Matching is by name, e.g. Crl<ShopCrl>.Ins looks for a child called ShopCrl.
                var controller = Utils.FindDeepChild(masterCanvas.transform, className);
                if (controller != null)
                {
                    ins = controller.GetComponent<T>();
                }

                else
                {
                    masterCanvas = GameObject.FindGameObjectWithTag("ControllerContainer");
                    ins = Utils.FindDeepChild(masterCanvas.transform, className).GetComponent<T>();
                }
                
            }

			return ins;
		}
	}
}
