using UnityEngine;

namespace Module026
{
    /** Trieda nastavuje GO plochy, a je v plochách 
    * @file WoodController.cs          
    */
    public class WoodController : MonoBehaviour
    {

        // Use this for initialization
        void Start()
        {
            // podclovit pomocou screenu sirky a hodnotenie, aby plocha vyplnala sirku obrazovky naozaj vzdy
            Vector3 bounds = Camera.main.ScreenToWorldPoint(new Vector3(0, Screen.width, 0));
            // The screen point passed above is (0, Screen.width), so bounds.x is the world x of
            // the left screen edge. Ratio compares that with the sprite width.
            float Ratio = bounds.x /(gameObject.GetComponent<SpriteRenderer>().sprite.bounds.size.x);

            // The height is fixed at 0.2, so only the width follows the screen.
            gameObject.transform.localScale = new Vector3(Ratio * 2, 0.2f, 1);
        }

        //nastavy na svoju poziciu, na zaklade vstupneho mena
        internal void SetPosition(string side)
        {
            // Any value other than "left", including a mistyped one, goes to the lower placement.
            if (side.Equals("left"))
            {
                //nastavenie a prepocitanie pomocou obrazovky
                gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width / 2f), Screen.height + (Screen.width / 2), 2));
            }
            else
            {
                gameObject.transform.position = Camera.main.ScreenToWorldPoint(new Vector3((Screen.width / 2f), Screen.height - (Screen.width / 2), 2));
            }
        }


    }
}
