using UnityEngine;

public class seaHandler : MonoBehaviour {

	public bool fallUnder;
}
