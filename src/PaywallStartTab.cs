/*
 * Resets the background, shadow and tiled sprites to their stored default y scales while keeping
 * each one's x scale and setting z to 1, and sets every Contents object to unit scale.
 * PageTabulation calls this on focus.
 */
using System.Collections.Generic;

using UnityEngine;

public class PaywallStartTab : MonoBehaviour {
    public UISlicedSprite ss;
    public UISlicedSprite shadow;
    public UITiledSprite ts;
    public float defaultSlicedSprite = 434,
        defaultShadow = 441.07502f,
        defaultTiledSprite = 410.6014f;
    public List<GameObject> Contents = new List<GameObject>();
    public void SetDefaultScale(){ 
        ss.transform.localScale = new Vector3(ss.transform.localScale.x,defaultSlicedSprite,1);
        shadow.transform.localScale = new Vector3(shadow.transform.localScale.x,defaultShadow,1);
        ts.transform.localScale = new Vector3(ts.transform.localScale.x,defaultTiledSprite,1);
        foreach(var content in Contents){
            content.transform.localScale = Vector3.one;
        }
    }
}
