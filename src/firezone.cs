/*
 * Chases the player while they are inside this trigger: entering turns chasing on, staying records
 * their position, and leaving stops the pursuit.
 */
using UnityEngine;

public class firezone : MonoBehaviour
{
    bool mustarget;
    public float smooth;
    Vector3 targetpos;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(mustarget){
            // Each frame covers deltaTime*smooth of the remaining gap, so smooth 2 at 0.02 s
            // closes 4% per frame.
            transform.position = Vector3.Lerp(transform.position,targetpos,Time.deltaTime*smooth);
        }
        
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "player"){
            mustarget = true;
        }
    }

    void OnTriggerStay(Collider other){
        if(other.gameObject.tag == "player"){
            targetpos = other.transform.position;
        }
    }

    void OnTriggerExit(Collider other){
        if(other.gameObject.tag == "player"){
            mustarget = false;
        }
    }
}
