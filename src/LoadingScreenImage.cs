/*
 * Each time it is enabled, shows the next texture from Screens, going back to the first after the
 * last, so loading screens cycle through them in order; Screens must not be empty.
 */
using System;
using I2.Loc;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class LoadingScreenImage : MonoBehaviour
{
    public Texture[] Screens;

    private int lastIndex;
	private RawImage image;

	void Awake () {
		image = GetComponent<RawImage>();
	}

    void OnEnable()
    {
        image.texture = Screens[lastIndex];
        lastIndex++;
        if (lastIndex == Screens.Length)
        {
            lastIndex = 0;
        }
    }
}
