using UnityEngine;

public class hit : MonoBehaviour
{
    bool hited ;
    float timer ;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        // The swing lives about 0.05 seconds, a few frames.
        if(timer > 0.05){
            Destroy(gameObject);
        }
    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "bot"){
            Debug.Log("Hitbot");
            // Retagging stops enemies counting this swing as a "hit" again.
            gameObject.tag="nohit";
        }
    }
}
