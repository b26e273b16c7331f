/*
 * Effect anchored by its base class, destroyed two seconds after it starts.
 */
using UnityEngine;

public class ShukakuEffect1 : EffectAnchorBottom
{
    public override void Start()
    {
        base.Start();
        Destroy(gameObject, 2f);
    }
}
