/*
 * Enemy whose health is the x scale of its second child. Each collider tagged "hit" shrinks it by
 * the stored "dame" times 0.0001. Once it goes negative, the enemy lowers the shared "sumbot"
 * count, sets the player's isheal and deactivates.
 */
using UnityEngine;

public class bot : MonoBehaviour
{
    public move player;

    float sum ;

    // Start is called before the first frame update
    float dame;
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.transform.GetChild(1).localScale.x < 0){
            sum = PlayerPrefs.GetFloat("sumbot");
            sum --;
            PlayerPrefs.SetFloat("sumbot",sum);
            Debug.Log(sum);
            player.isheal = true;
            gameObject.SetActive(false);
        }



    }

    void OnTriggerEnter(Collider other){
        if(other.gameObject.tag == "hit"){
            dame = PlayerPrefs.GetFloat("dame");
            gameObject.transform.GetChild(1).localScale += new Vector3(-(dame)*0.0001f,0,0);
        }

    }
}
