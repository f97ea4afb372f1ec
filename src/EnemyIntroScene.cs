/*
 * Plays the stage intro cutscene. It sets the enemy picture and name, closes two border bars,
 * slides the picture and name in and holds them for 2.5 seconds. It then slides everything back to
 * where it started. Finishing sets GameManager.currentMode to 1, which makes Update deal the
 * bubbles, so play cannot begin before the cutscene ends.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class EnemyIntroScene : MonoBehaviour
{
    public GameObject enemyImage, enemyName, borderUp, borderDown;

    /// <summary>
    /// Picture and text are set before the coroutine starts, so the first frame of the animation
    /// already shows them.
    /// </summary>
    public void PlayCutscene(Texture enemyTexture, string name)
    {
        enemyImage.GetComponent<RawImage>().texture = enemyTexture;
        enemyName.GetComponent<TMP_Text>().text = name;
        StartCoroutine(Run());
    }
    private IEnumerator Run()
    {
        Vector2 borderUpStart = borderUp.transform.localPosition;
        Vector2 borderDownStart = borderDown.transform.localPosition;
        float duration = 1f;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            borderUp.transform.localPosition = Vector2.Lerp(borderUpStart, new Vector2(0f, 540), elapsedTime / duration);
            borderDown.transform.localPosition = Vector2.Lerp(borderDownStart, new Vector2(0f, -540), elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        borderUp.transform.localPosition = new Vector2(0f, 540);
        borderDown.transform.localPosition = new Vector2(0f, -540);

        // The picture and name start points are captured here and reused as the targets of the
        // closing phase.
        Vector2 enemyImageStart = enemyImage.transform.localPosition;
        Vector2 enemyNameStart = enemyName.transform.localPosition;
        float elapsedTime2 = 0f;

        GameManager.instance.audioManager.swish.Play();
        while (elapsedTime2 < duration)
        {
            enemyImage.transform.localPosition = Vector2.Lerp(enemyImageStart, new Vector2(700f, -100f), elapsedTime2 / duration);
            enemyName.transform.localPosition = Vector2.Lerp(enemyNameStart, new Vector2(-350, -275), elapsedTime2 / duration);
            elapsedTime2 += Time.deltaTime;
            yield return null;
        }

        // The lerp loop stops with t just below 1, so the picture and name are placed exactly at
        // their targets here.
        enemyImage.transform.localPosition = new Vector2(700f, -100f);
        enemyName.transform.localPosition = new Vector2(-350, -275);
        float elapsedTime3 = 0f;

        while (elapsedTime3 < 2.5f)
        {
            elapsedTime3 += Time.deltaTime;
            yield return null;
        }

        float elapsedTime4 = 0f;
        // The second swish marks the return phase, in which all four elements lerp back together
        // over one second.
        GameManager.instance.audioManager.swish.Play();
        while (elapsedTime4 < duration)
        {
            borderUp.transform.localPosition = Vector2.Lerp(new Vector2(0f, 540), borderUpStart, elapsedTime4 / duration);
            borderDown.transform.localPosition = Vector2.Lerp(new Vector2(0f, -540), borderDownStart, elapsedTime4 / duration);
            enemyImage.transform.localPosition = Vector2.Lerp(new Vector2(700f, -100f), enemyImageStart, elapsedTime4 / duration);
            enemyName.transform.localPosition = Vector2.Lerp(new Vector2(-350, -275), enemyNameStart, elapsedTime4 / duration);
            elapsedTime4 += Time.deltaTime;
            yield return null;
        }

        borderUp.transform.localPosition = borderUpStart;
        borderDown.transform.localPosition = borderDownStart;
        enemyImage.transform.localPosition = enemyImageStart;
        enemyName.transform.localPosition = enemyNameStart;
        // Mode 1 hands control back to GameManager, which deals the new hand on its next Update.
        GameManager.instance.currentMode = 1;
    }

}
