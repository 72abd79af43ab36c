/*
 * Falling celebration sprite that takes red or the given colour at even odds, drifts down 3 units
 * per second and destroys itself past the screen bottom or once EndScreenGO is gone.
 */
using UnityEngine;

namespace Module026
{
    public class CelebrationController : MonoBehaviour
    {
        public void SetColor(Color color)
        {
            // The integer Random.Range excludes its upper bound, so it returns 0 or 1, which gives
            // a one-in-two chance of red.
            if (Random.Range(0, 2) == 1){
                gameObject.GetComponent<SpriteRenderer>().color = Color.red;
            }else{
                gameObject.GetComponent<SpriteRenderer>().color = color;
            }
        }

        private void Update()
        {
            gameObject.transform.Translate(new Vector3(0,-3 * Time.deltaTime,0));

            // GameObject.Find only sees active objects, so deactivating the end screen also clears
            // these sprites.
            if(GameObject.Find("Module026 - Symetry").GetComponent<Camera>().WorldToScreenPoint(gameObject.transform.position).y <= 0 || GameObject.Find("EndScreenGO") == null)
            {
                Destroy(gameObject);
            }
        }
    }
}
