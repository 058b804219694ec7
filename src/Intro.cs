/*
 * Shows a splash for two seconds, then loads scene 1 in the background with activation held back
 * while a progress bar eases toward the load progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Intro : MonoBehaviour
{

    public Image progressBar;

    // Use this for initialization
    void Start()
    {
        Application.targetFrameRate = 60;
        StartCoroutine(LoadScene());
    }

    IEnumerator LoadScene()
    {
        yield return new WaitForSeconds(2);
        AsyncOperation op = SceneManager.LoadSceneAsync(1);
        op.allowSceneActivation = false;

        float timer = 0f;
        while (!op.isDone)
        {
            yield return null;

            timer += Time.deltaTime;

            // With activation disallowed, Unity stops progress at 0.9, so this branch eases the
            // bar to full. Once timer reaches 1 the lerp lands exactly on 1 and the scene is
            // allowed to activate, which ends the loop.
            if (op.progress >= 0.9f)
            {
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, 1f, timer);
                if (progressBar.fillAmount == 1.0f)
                {
                    op.allowSceneActivation = true;
                }
            }
            else
            {
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, op.progress, timer);
                if (progressBar.fillAmount >= op.progress)
                {
                    // Restarting the timer when the bar catches up keeps the next stretch of
                    // easing gradual.
                    timer = 0f;
                }             
            }
        }
    }
}
