using UnityEngine;

public class hitbot : MonoBehaviour
{
    float timer;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // Counts time only; nothing reads it here.
        timer += Time.deltaTime;

        
    }
}
