using UnityEngine;

public class pop : MonoBehaviour
{
    public GameObject popdame;
    bool ispop;
    float delay;
    Vector3 playerpos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(ispop){
            delay += Time.deltaTime;
        }
        // Fires once, two seconds after the trigger is first entered, at the player's position
        // then.
        if(delay > 2 && ispop){
            Instantiate(popdame,playerpos,Quaternion.identity);
            ispop = false;
        }
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "player" && delay == 0){
            ispop = true;
            // The position is captured on entry, not tracked afterwards.
            playerpos = other.transform.position;
        }
    }
}
