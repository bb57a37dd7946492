using UnityEngine;

public class starCounter : MonoBehaviour {
}
