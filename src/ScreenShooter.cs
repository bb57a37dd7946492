/*
 * Takes a screenshot with chosen objects hidden or shown. capture only sets a flag; LateUpdate
 * flips the listed objects and requests the capture, and the next Update flips them back.
 */
using UnityEngine;
using System.Collections.Generic;


public class ScreenShooter : MonoBehaviour {
    public bool pauseEditor;
    public GameObject[] notIncluded;
    public GameObject[] forceIncluded;
    private bool recoverState;
    private bool doCapture;

    private List<GameObject> toggleList = new List<GameObject>();
	
	// Use this for initialization
	void Start () {
        tag = "EditorOnly";
	}

    public void capture()
    {
        doCapture = true;
    }

    void LateUpdate()
    {
        if (doCapture)
        {
            doCapture = false;
            recoverState = true;
            toggleList.Clear();
            // Only objects whose state will change go on the list, so flipping the same list again
            // restores the original states exactly.
            for (int n = 0; n < notIncluded.Length; n++)
            {
                if (notIncluded[n].activeSelf)
                {
                    toggleList.Add(notIncluded[n]);
                }
            }

            for (int n = 0; n < forceIncluded.Length; n++)
            {
                if (!forceIncluded[n].activeSelf)
                {
                    toggleList.Add(forceIncluded[n]);
                }
            }

            for (int n = 0; n < toggleList.Count; n++)
            {
                toggleList[n].SetActive(!toggleList[n].activeSelf);
            }
            // A random float in the file name makes overwriting an earlier screenshot unlikely.
            string screen_shoot_name = "screen_shoot_" + UnityEngine.Random.value + ".jpg";
            Application.CaptureScreenshot(screen_shoot_name);
        }
    }
	// Update is called once per frame
	void Update () {
        if (recoverState)
        {
            // This runs in the frame after LateUpdate, once the capture frame has rendered with
            // the altered set of objects.
            for (int n = 0; n < toggleList.Count; n++)
            {
                toggleList[n].SetActive(!toggleList[n].activeSelf);
            }
            recoverState = false;
        }
	}
}
