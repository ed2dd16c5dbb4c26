/*
 * Drives the player. WASD moves it 3 units per second, Space dashes, and a left click spawns the
 * hitw prefab beside it in the last moved direction. Its health is the x scale of its second
 * child, capped at 0.01. Enemy hits, damage zones and kill heals change that scale, with amounts
 * read from shared PlayerPrefs keys. When the shared enemy count reaches zero, the upgrade panel
 * and door appear. Each upgrade method then raises one stored stat and hides the panel, and
 * touching the door loads scene next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
public class move : MonoBehaviour
{
    public GameObject hitw;
    bool hited;
    Vector3 dashpos;
    int hitdir = 1;
    Vector3 backpos;
    // Start is called before the first frame update
    float timer;
    float delay;
    public GameObject up;
    public GameObject door;
    public float sumbot = 5f;
    public int next;
    bool isclear;
    void Start()
    {
        // Seeds the shared enemy count that each bot decrements when it dies; lastsumbot starts
        // equal to it.
        PlayerPrefs.SetFloat("sumbot",sumbot);
        lastsumbot = sumbot;
    }
    float lastsumbot;
    float dame;
    float shide;
    float heal;
    public bool isheal;
    // Update is called once per frame
    void Update()
    {
        heal = PlayerPrefs.GetFloat("heal");
        // A count below the last one seen means an enemy died, so health is restored by
        // 0.0001 per heal point.
        if(lastsumbot > sumbot){
            lastsumbot = sumbot;
            gameObject.transform.GetChild(1).localScale += new Vector3(0.0001f * heal,0,0);
        }
        // Any excess over 0.01 is subtracted: 0.0105 gets -0.0005 and returns to 0.01.
        if(gameObject.transform.GetChild(1).localScale.x >= 0.01){
        gameObject.transform.GetChild(1).localScale += new Vector3(-(gameObject.transform.GetChild(1).localScale.x - 0.01f),0,0);
        }
        sumbot = PlayerPrefs.GetFloat("sumbot");
        Debug.Log(heal);
        // Writing -1 back makes the clear branch fire once, so the panel stays hidden after an
        // upgrade closes it instead of reappearing every frame.
        if(sumbot == 0f){
            isclear = true;
            sumbot = -1f;
            PlayerPrefs.SetFloat("sumbot",sumbot);

        }
        if(isclear){
            up.SetActive(true);
            door.SetActive(true);
            isclear = false;
        }
        if(gameObject.transform.GetChild(1).localScale.x < 0){
            gameObject.SetActive(false);
        }
        timer += Time.deltaTime;

        //wasd
        if(Input.GetKey(KeyCode.W)){
            transform.position = transform.position+new Vector3(0,Time.deltaTime*3,0);
            // The dash target is 2 units ahead in the last pressed direction; with
            // several keys held the last check wins.
            dashpos = transform.position+new Vector3(0,2,0); 
            hitdir = 1;
        }
        if(Input.GetKey(KeyCode.S)){
            transform.position = transform.position+new Vector3(0,-Time.deltaTime*3,0);
            hitdir = 2;
            dashpos = transform.position+new Vector3(0,-2,0); 
        }
        if(Input.GetKey(KeyCode.A)){
            transform.position = transform.position+new Vector3(-Time.deltaTime*3,0,0);
            hitdir = 3;
            dashpos = transform.position+new Vector3(-2,0,0); 
        }
        if(Input.GetKey(KeyCode.D)){
            transform.position = transform.position+new Vector3(Time.deltaTime*3,0,0);
            hitdir = 4;
            dashpos = transform.position+new Vector3(2,0,0);
        }
        delay += Time.deltaTime;
        // Clicks count only 0.2 s after the last accepted click, because delay resets only here.
        if(delay > 0.2 && Input.GetMouseButtonDown(0)){
            hited = true;
            delay = 0;
            // hitdir 1 to 4 means up, down, left, right; the hit spawns 1 unit that way and is
            // parented so it follows the player.
            if(hitdir == 1 && hited){
            GameObject hit = Instantiate(hitw, transform.position+new Vector3(0,1,0),Quaternion.identity);
            hit.transform.SetParent(gameObject.transform);
            hited = false;
            }

            if(hitdir == 2 && hited){
            GameObject hit = Instantiate(hitw, transform.position+new Vector3(0,-1,0),Quaternion.identity);
            hit.transform.SetParent(gameObject.transform);
            hited = false;
            }

            if(hitdir == 3 && hited){
            GameObject hit = Instantiate(hitw, transform.position+new Vector3(-1,0,0),Quaternion.identity);
            hit.transform.SetParent(gameObject.transform);
            hited = false;
            }

            if(hitdir == 4 && hited){
            GameObject hit = Instantiate(hitw, transform.position+new Vector3(1,0,0),Quaternion.identity);
            hit.transform.SetParent(gameObject.transform);
            hited = false;
            }
            
        }

        // A tap moves the player instantly, with no travel in between.
        if(Input.GetKeyDown(KeyCode.Space)){
            // Dash jumps straight to dashpos, which is the origin until a move key has been
            // pressed.
            transform.position = dashpos;
        }
        
    }
    void OnCollisionEnter(Collision collision){
        if(collision.gameObject.tag == "bot"){
            
        }
    }
    void OnTriggerStay(Collider other){
        if(other.gameObject.tag == "hitbot"){
            shide = PlayerPrefs.GetFloat("shide");
            // Enemy contact damages at most once per 0.5 s: with shide 3 each tick adds
            // -0.001+0.0003 = -0.0007, and at shide 10 the net loss is zero.
            if(timer > 0.5){
                gameObject.transform.GetChild(1).localScale += new Vector3(-0.001f + (shide)*0.0001f,0,0);
                timer = 0;
            }
        }
        // Unlike enemy contact, this drains 0.0001 on every stay callback with no cooldown.
        if(other.gameObject.tag == "popdame"){
             gameObject.transform.GetChild(1).localScale += new Vector3(-0.0001f,0,0);
        }
        if(other.gameObject.tag == "wall"){
            // Snaps back to the position saved on entering the wall, so the player can't pass
            // through.
            transform.position = backpos;
        }
    }
    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "wall"){
            backpos = transform.position;
        }
        if(other.gameObject.tag == "door"){
            SceneManager.LoadScene(next);
        }
    }

    /// <summary>
    /// Raises the stored damage by 10, which bot.cs scales by 0.0001 when shrinking enemy health.
    /// </summary>
    public void updame(){
        dame = PlayerPrefs.GetFloat("dame");
        dame +=10;
        PlayerPrefs.SetFloat("dame",dame);
        up.SetActive(false);
    }
    public void upshide(){
        // The current field is passed as the default, used only when the key is missing.
        shide = PlayerPrefs.GetFloat("shide",shide);
        shide++;
        PlayerPrefs.SetFloat("shide",shide);
        up.SetActive(false);
    }
    public void upheal(){
        // Each 10 points add 0.001 to the health bar per observed enemy death.
        heal = PlayerPrefs.GetFloat("heal");
        heal +=10;
        PlayerPrefs.SetFloat("heal",heal);
        up.SetActive(false);
    }
}
