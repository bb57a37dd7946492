/*
 * Switches the camera's underwater presentation as it enters and leaves colliders on layer 4.
 * Entering clears leftover drop objects, turns on the audio low-pass filter and shows the overlay
 * at full alpha. Staying keeps the fade timer full. Leaving spawns six waterDrop instances and
 * turns the filter off, and Update then fades the overlay out over underwaterTimer seconds.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameCamera : MonoBehaviour {
    public Color zeroAlpha = new Color(1.0f, 1.0f, 1.0f, 0.0f);
    public Color oneAlpha = new Color(1.0f, 1.0f, 1.0f, 1.0f);
    public Color zeroBlur = Color.black;
    public Color oneBlur = Color.white;
    private float timer;

    public GlowEffect glow;
    public tk2dSprite underwater;
    public List<GameObject> drops = new List<GameObject>();
    public GameObject waterDrop;
    public AudioLowPassFilter audioFilter;

    private float underwaterTimer = 2;

	// Use this for initialization
	void Start () {
        glow.enabled = false;
        audioFilter.enabled = false;
        underwater.gameObject.SetActive(false);
	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == 4)
        {
            while (drops.Count > 0)
            {
                GameObject drop = drops[0];
                // Destroyed Unity objects compare equal to null, so entries that are already gone
                // are simply removed from the list.
                if (drop != null)
                {
                    Destroy(drop);
                }
                drops.RemoveAt(0);
            }
            audioFilter.enabled = true;

            underwater.color = oneAlpha;
            underwater.gameObject.SetActive(true);
            timer = underwaterTimer;
        }
    }

    void OnTriggerStay(Collider other)
    {
        if (other.gameObject.layer == 4)
        {
            timer = underwaterTimer;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.layer == 4)
        {
            for (int n = 0; n < 6; n++)
            {
                GameObject drop = (GameObject)Instantiate(waterDrop);
                drops.Add(drop);
            }
            audioFilter.enabled = false;
        }
    }
	// Update is called once per frame
	void Update () {
	    if (timer > 0)
        {
            timer -= Time.deltaTime;
            if (timer <= 0)
            {
                underwater.gameObject.SetActive(false);
            }
            else
            {
                // Alpha follows the remaining time: with timer at 1 of 2, the overlay sits at half
                // alpha.
                underwater.color = Color.Lerp(zeroAlpha, oneAlpha, timer / underwaterTimer);
            }
        }
	}
}
