/*
 * A numbered tile on a turn-based road board: tapping a tile ahead of the current one drives the
 * shared car forward along the chain of next links, and the controller two levels up in the
 * hierarchy holds the game state. OnMouseDown checks the tap, clears any red highlight, then
 * starts LerpRoutine and waitForPlayer in the same frame. LerpRoutine raises running_coroutine
 * before its first yield, so waitForPlayer waits until the move and its 0.8 second pause are over.
 * A move longer than the level3 controller's randomMove is played out, then undone, and its
 * landing tile is painted red. Restart resets the car, the turn flags and the highlight, then
 * reruns the controller's Start.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


namespace Module012
{
public class Module011_RoadTile_Button_6 : MonoBehaviour {


    /// <summary>
    /// Its text is parsed with int.Parse as this tile's number, so it must hold only digits or
    /// OnMouseDown throws.
    /// </summary>
    public TextMesh value;

    /// <summary>
    /// Z angle in degrees given to the car when it is driven through onto the tile after this one,
    /// or snapped back to this tile.
    /// </summary>
    public int rotation;

    /// <summary>
    /// Following tile on the road; LerpRoutine follows these links, so every tile a move can reach
    /// needs a non-null next.
    /// </summary>
    public GameObject next;

    /// <summary>
    /// A value of -1 marks a tile the car drives through without it counting as one of the move's
    /// steps.
    /// </summary>
    public int turn_count;

    /// <summary>
    /// Tile and car position at the start of a move longer than randomMove, kept so LerpRoutine can
    /// put the car back.
    /// </summary>
    private GameObject save;

    private Vector3 save_pos;

    public GameObject trophy;

    /// <summary>
    /// Controller whose randomMove caps a valid move's step count and whose infinite_stretch shifts
    /// the finishing tile number.
    /// </summary>
    public GameObject level3;

    void  Start (){

    }

    void  Update (){

    }

    /// <summary>
    /// Returns the board to its opening state: a red-marked tile gets its normal sprite back by
    /// matching the red sprite's name, the car goes to the start tile, the first side's label turns
    /// black and the other's faded, and the car gets the red sprite. The controller's Start runs
    /// last, after these values are set.
    /// </summary>
    public void  Restart (){



        if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored){
            
            if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red"){
                
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_road;
                
            }

            if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red"){
                
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_left;
                
            }

            if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red"){
                
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_right;
                
            }

            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored = false;

        }


        // Keeps z at -1, the same depth LerpRoutine uses for every target.
        var v3 = new Vector3(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().startTile.transform.position.x,transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().startTile.transform.position.y,-1);

        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car.transform.position = v3;
        

        // Alpha 0.29 marks the side not on turn; full black marks the side on turn.
        Color fade = new Color (0f,0f,0f,0.29f);
        Color black = new Color(0,0,0,1);
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1 = true;
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;

        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;

        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().Start();
    }

    /// <summary>
    /// Drives the car iterat steps from tile curr, each hop lasting duration/iterat seconds with
    /// duration forced to 0.5. For example, a 5-step move takes 0.1 s per hop, so the counted steps
    /// take 0.5 s in all. Pass-through tiles add extra hops at the same speed. The flags set at the
    /// start make OnMouseDown ignore taps and make waitForPlayer hold until the routine ends.
    /// </summary>
    IEnumerator LerpRoutine(GameObject car, float duration, int iterat, GameObject curr)
    {

        // Set before the first yield, so waitForPlayer, started right after in the same frame,
        // already sees it true.
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().running_coroutine = true;
        transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = true;
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().moving = true;

        // Only an overlong move records where it started, since only that case is undone later.
        if(iterat > level3.GetComponent<Module012_Level6_Controller>().randomMove ){
            save = curr;
            save_pos = new Vector3(car.transform.position.x,car.transform.position.y,car.transform.position.z);
    
        }
        
        float elapsedTime = 0;

        duration = 0.5F;

        for (int i = 0; i < iterat; i++){    
            
            elapsedTime = 0;
            // The transform.position value is overwritten at once; the target is the next tile's
            // position with z forced to -1.
            Vector3 targetp = transform.position;   
            targetp = curr.GetComponent<Module011_RoadTile_Button_6>().next.transform.position;        
            targetp = new Vector3(targetp.x, targetp.y,-1); 
            Vector3 startp = car.transform.position;


            // Vector3.Lerp clamps its factor to 1, so the car ends exactly on the target and the
            // loop ends; yielding each frame spreads the hop over time.
            while(car.transform.position != targetp)
            {

               elapsedTime += Time.deltaTime;

               car.transform.position = Vector3.Lerp(startp, targetp, elapsedTime / (duration/iterat) );



                yield return null;
            }
            
            curr = curr.GetComponent<Module011_RoadTile_Button_6>().next;

            // Tiles marked with turn_count -1 are driven through at once, turning the car to the
            // following tile's rotation, and use up no step. For example, 2 steps with one such
            // tile on the way make 3 hops.
            while(curr.GetComponent<Module011_RoadTile_Button_6>().turn_count == -1){
                elapsedTime = 0;
                Vector3 start = car.transform.position;

                car.transform.localEulerAngles= new Vector3(0,0, curr.GetComponent<Module011_RoadTile_Button_6>().next.GetComponent<Module011_RoadTile_Button_6>().rotation);

                
                Vector3 target = curr.GetComponent<Module011_RoadTile_Button_6>().next.transform.position;         
                target = new Vector3(target.x, target.y,-1); 
                

                while(car.transform.position != target)
                {

                    elapsedTime += Time.deltaTime;

                    car.transform.position = Vector3.Lerp(start, target, elapsedTime / (duration/iterat) );


                    yield return null;
                }
                

                

                curr = curr.GetComponent<Module011_RoadTile_Button_6>().next;

            }  
            


            
        }
        // A valid move keeps the reached tile as the car's tile and passes the turn by flipping
        // hrac1. OnMouseDown only starts moves with iterat above 0.
        if(iterat <= level3.GetComponent<Module012_Level6_Controller>().randomMove && iterat > 0){
            
            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_car = curr;

            if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1){
            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1 = false;
            }
            else{
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1 = true;
            }


            }
            else {
                // An overlong move is undone: the car and its tile go back to the saved start, and
                // the car takes that tile's rotation. The tile it overshot to is painted red and
                // kept in colored_tile, so the next tap or Restart can restore it.
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_car = save;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car.transform.position = save_pos;

            car.transform.localEulerAngles= new Vector3(0,0, transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_car.GetComponent<Module011_RoadTile_Button_6>().rotation);

            

            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile = curr;
            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored = true;


            // The sprite is swapped by matching its asset name, so only the three listed normal
            // sprites are replaced with their red counterparts.
            if(curr.GetComponent<SpriteRenderer>().sprite.name == "module012_road_normal"){
                
                curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().red_road;
                
            }

            if(curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_normal"){
                
                curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().red_left;
                
            }

            if(curr.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_normal"){
                
                curr.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().red_right;
                
            }
                        
            // Vibration signals the rejected move on handheld devices.
            Handheld.Vibrate();
        }

        // moving clears as soon as the car stops, but running_coroutine stays set for a further
        // 0.8 s, so taps stay blocked during that pause.
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().moving = false;


        yield return new WaitForSeconds(0.8F);
        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().running_coroutine = false;
        transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().coroutine = false;

    }

    


    /// <summary>
    /// Checks every 0.1 s until the move's routine has cleared running_coroutine, then either ends
    /// the game or shows whose turn is next. LerpRoutine has already flipped hrac1, so a finish
    /// with hrac1 false means the side that held hrac1 true made the last move.
    /// </summary>
    IEnumerator waitForPlayer(string value_c)
    {   
        
        while(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().running_coroutine){
            yield return new WaitForSeconds(0.1f);
        }
        
        // Reaching tile number 23 plus infinite_stretch ends play: playing is cleared, the win
        // text is chosen from hrac1, and the move panel is shown.
        if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_tile == (23 + level3.GetComponent<Module012_Level6_Controller>().infinite_stretch ) ){
            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().playing = false;
            

            if(!transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1){
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().whichWon = "Hráč 1 vyhral!";

            }
            else{
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().whichWon = "Hráč 2 vyhral!";
                
            }
            
            transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().movePanel.SetActive(true);
        }
        else{
            Color fade = new Color (0f,0f,0f,0.29f);
            Color black = new Color(0,0,0,1);
            
            // hrac1 false after a move gives the turn to the second side: its label turns black,
            // the first side's label fades, and the car takes the yellow sprite. Otherwise the car
            // gets the red sprite and the label styling is reversed.
            if(!transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().hrac1){
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().color = fade;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().color = black;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().yellow_car;

            } else{
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().color = black;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().PlayerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().color = fade;
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().ComputerText.GetComponent<TextMesh>().fontStyle = FontStyle.Normal;               
                transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.transform.parent.GetComponent<AiMModule012PlayScreen>().red_car;

            }
        }
    }

    /// <summary>
    /// Accepted only while playing and while no move is running. The step count is this tile's
    /// number minus the controller's current_tile: current 4 and tapped 9 give 5 steps, while a tap
    /// on the current tile or an earlier one does nothing.
    /// </summary>
    void OnMouseDown(){
        if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().playing && !transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().moving && ! transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().running_coroutine){
            int curr = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_tile;
            int selected = int.Parse(value.text);

            if((selected - curr)>0){


                // The previous overshoot's red tile is restored before a new move, so an old
                // highlight does not stay once the next move starts.
                if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored){
            
                    if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_road_red"){
                        
                        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_road;
                        
                    }

                    if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_left_red"){
                        
                        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_left;
                        
                    }

                    if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite.name == "module012_turn_right_red"){
                        
                        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored_tile.GetComponent<SpriteRenderer>().sprite = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().normal_right;
                        
                    }


                    transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().colored = false;

                }
                
                    GameObject mycarr = transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_car;


                    // current_car holds the tile the car stands on and is the routine's start
                    // point.
                    StartCoroutine(LerpRoutine(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().car, 1f, selected - curr, mycarr));
                    
                    
                    // current_tile advances at once for a valid move, before the animation runs,
                    // so waitForPlayer's finish check reads the new number; an overlong move
                    // leaves it unchanged.
                    if((selected - curr) <= level3.GetComponent<Module012_Level6_Controller>().randomMove && ((selected - curr) > 0)){
                        
                        transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().current_tile = int.Parse(value.text);
                        
                        }
                    
                    
                    
                    // playing was checked true on entry and nothing here clears it, so the turn
                    // handover follows every accepted move.
                    if(transform.parent.transform.parent.GetComponent<Module012_Level6_Controller>().playing ){
                        StartCoroutine(waitForPlayer(value.text));
                    
                        }




            }



            
        }
    }
}
}
