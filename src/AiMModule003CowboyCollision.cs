/*
 * Forwards each 2D collision on this object to the parent's AiMModule003PlayScreen.
 */
using UnityEngine;

public class AiMModule003CowboyCollision : MonoBehaviour
{
    void OnCollisionEnter2D(Collision2D other)
    {
        transform.parent.gameObject.GetComponent<AiMModule003PlayScreen>().OnCowboyCoinCollision(other);
    }
}
