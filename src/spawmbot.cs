using UnityEngine;

public class spawmbot : MonoBehaviour
{
    public GameObject bot;
    public float sumbot;
    int randomx;
    int randomy;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        randomx = Random.Range(-25,25);
        // Random.Range with ints excludes the upper bound, so x is -25..24 and y -14..19.
        randomy = Random.Range(-14,20);
        // Spawns one enemy per frame until the count is used up.
        if(sumbot > 0){
            Instantiate(bot,new Vector3(randomx,randomy,0),Quaternion.identity);
            sumbot -=1;
        }
    }
}
