using UnityEngine;

public class LevelHandler : MonoBehaviour {

    public Animal[] animals;
    public birdHandler[] birds;

	// Use this for initialization
	void Start () {
        // The level registers itself with Main when it is instantiated.
        Main.instance.currentLevel = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
