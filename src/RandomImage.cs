/*
 * Cycles the image through the sprite list every half second while the object is enabled, wrapping
 * to the first sprite after the last.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class RandomImage : MonoBehaviour
{
    Coroutine myRoutine;
    public Image myImage;
    public Sprite[] images;
    /// <summary>
    /// Kept across disable and enable, so the cycle resumes where it stopped rather than from the
    /// start.
    /// </summary>
    int index = 0;
    /// <summary>
    /// One cached wait object is reused on every pass of the loop.
    /// </summary>
    WaitForSeconds ws = new WaitForSeconds(0.5f);

    void OnEnable()
    {
        myRoutine = StartCoroutine(ImageChange());
    }

    void OnDisable()
    {
        if (myRoutine != null)
            StopCoroutine(myRoutine);
    }

    IEnumerator ImageChange()
    {
        while (true)
        {
            yield return ws;
            if (index + 1 < images.Length)
            {
                index++;
            }
            else
            {
                index = 0;
            }
            myImage.sprite = images[index];

        }
    }
}
