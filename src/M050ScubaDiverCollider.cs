/*
 * Forwards each 2D trigger contact of the diver to the parent M050PlayScreen for pickup handling.
 */
using UnityEngine;

public class M050ScubaDiverCollider : MonoBehaviour
{
    /* ------------------------------------------------------------------------------------ */
    void OnTriggerEnter2D(Collider2D other)
    {
        transform.parent.gameObject.GetComponent<M050PlayScreen>().DynamicObjectPicked(other.gameObject);
    }
}
