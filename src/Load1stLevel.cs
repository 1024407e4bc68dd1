using UnityEngine;
using UnityEngine.SceneManagement;

public class Load1stLevel : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("space"))
        {
            SceneManager.LoadScene("fightScene", LoadSceneMode.Single);
        }

    }

}
