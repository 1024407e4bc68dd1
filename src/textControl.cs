/*
 * Holds two UI Text references, txtFight and txtRound1, and has no behavior of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class textControl : MonoBehaviour {

    // Use this for initialization
    public Text txtFight;
    public Text txtRound1;
    void Start () {
	
	}
	
}
