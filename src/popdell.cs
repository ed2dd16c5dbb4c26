using UnityEngine;

public class popdell : MonoBehaviour
{
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        timer += Time.deltaTime;
        if(timer > 0.4){
            // Only the last 0.1 seconds deal damage, giving a warning window before the blast.
            gameObject.tag = "popdame";
        }
        if(timer > 0.5){
            gameObject.SetActive(false);
        }
    }
}
