using UnityEngine;

public class flowplayer : MonoBehaviour
{
    public GameObject tatget;
    public float smooth;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // The -10 z offset keeps the camera in front of the 2D plane; smooth sets how fast it
        // catches up.
        transform.position = Vector3.Lerp(transform.position, tatget.transform.position + new Vector3(0,0,-10),Time.deltaTime*smooth);
    }
}
