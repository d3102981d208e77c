/*
 * Fades the object through Fx and destroys it in the fade's callback, then returns itself.
 */
using UnityEngine;

public class Rubble : LandObjCrl {

    public override LandObjCrl RenderDestroyFx_()
    {
        Fx.Ins.SetGameObjFade(gameObject, 1f, ()=>
        {
            Destroy(gameObject);
        });
        return this;
    }
}
