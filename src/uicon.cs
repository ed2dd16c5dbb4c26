using UnityEngine;
using UnityEngine.SceneManagement;
public class uicon : MonoBehaviour
{
    float shide;
    float heal;
    float dame = 10;
    // Start is called before the first frame update
    void Start()
    {
        // Resets all upgrades to base values (damage 10, others 0) when this menu starts.
        PlayerPrefs.SetFloat("dame",dame);
        PlayerPrefs.SetFloat("shide",shide);
        PlayerPrefs.SetFloat("heal",heal);
    }

    // Update is called once per frame
    void Update()
    {
        Debug.Log(Screen.width);
    }
    public void startt(){
        // Scene index 1 is the first level in the build settings.
        SceneManager.LoadScene(1);
    }
}
