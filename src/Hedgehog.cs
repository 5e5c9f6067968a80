/*
 * Replaces this projectile with the real hedgehog prefab when it first collides.
 */
using UnityEngine;

public class Hedgehog : MonoBehaviour
{
    [SerializeField]
    private GameObject realHedgehogPrefab;
    private bool replaced = false;

    private void OnCollisionEnter(Collision coll)
    {
        if (replaced)
        {
            return;
        }
        replaced = true;
        Instantiate(realHedgehogPrefab, transform.position, Quaternion.identity);
        Destroy(gameObject, 0.1f);
    }

}
