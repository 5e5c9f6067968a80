/*
 * When a collider tagged damageSphere enters this trigger, explodes the parent's RedBarrel and
 * then removes this component, so it fires once.
 */
using UnityEngine;


public class SelfDestruct : MonoBehaviour {

    void OnTriggerEnter(Collider coll)
    {
        if(coll.gameObject.tag == "damageSphere")
        {
            transform.parent.GetComponent<RedBarrel>().explodeBarrel(true);
            Destroy(this);
        }
    }
}// End Script
