using UnityEngine;
using UnityEngine.UI;
using TMPro;
using System.Collections;

public class EnemyDialogueScene : MonoBehaviour
{
    public GameObject enemyImage, enemyName, borderUp, borderDown;

    /// <summary>
    /// The image and name are set before the animation starts so they show once the borders close.
    /// </summary>
    public void PlayCutscene(Texture enemyTexture, string name)
    {
        enemyImage.GetComponent<RawImage>().texture = enemyTexture;
        enemyName.GetComponent<TMP_Text>().text = name;
        StartCoroutine(Run());
    }
    private IEnumerator Run()
    {
        // Start positions are captured so the last phase can bring every element back to where it
        // began.
        Vector2 startPosition1 = borderUp.transform.localPosition;
        Vector2 startPosition2 = borderDown.transform.localPosition;
        float duration = 1f;
        float elapsedTime = 0f;

        while (elapsedTime < duration)
        {
            borderUp.transform.localPosition = Vector2.Lerp(startPosition1, new Vector2(0f, 540), elapsedTime / duration);
            borderDown.transform.localPosition = Vector2.Lerp(startPosition2, new Vector2(0f, -540), elapsedTime / duration);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        // The loop ends before t reaches 1, so the final positions are set exactly here.
        borderUp.transform.localPosition = new Vector2(0f, 540);
        borderDown.transform.localPosition = new Vector2(0f, -540);

        Vector2 startPosition3 = enemyImage.transform.localPosition;
        Vector2 startPosition4 = enemyName.transform.localPosition;
        float elapsedTime2 = 0f;

        GameManager.instance.audioManager.swish.Play();
        while (elapsedTime2 < duration)
        {
            enemyImage.transform.localPosition = Vector2.Lerp(startPosition3, new Vector2(700f, -100f), elapsedTime2 / duration);
            enemyName.transform.localPosition = Vector2.Lerp(startPosition4, new Vector2(-350, -275), elapsedTime2 / duration);
            elapsedTime2 += Time.deltaTime;
            yield return null;
        }
        enemyImage.transform.localPosition = new Vector2(700f, -100f);
        enemyName.transform.localPosition = new Vector2(-350, -275);
        float elapsedTime3 = 0f;

        // This holds the dialogue on screen for 4.5 seconds, two seconds longer than the intro.
        while (elapsedTime3 < 4.5f)
        {
            elapsedTime3 += Time.deltaTime;
            yield return null;
        }

        float elapsedTime4 = 0f;
        GameManager.instance.audioManager.swish.Play();
        while (elapsedTime4 < duration)
        {
            borderUp.transform.localPosition = Vector2.Lerp(new Vector2(0f, 540), startPosition1, elapsedTime4 / duration);
            borderDown.transform.localPosition = Vector2.Lerp(new Vector2(0f, -540), startPosition2, elapsedTime4 / duration);
            enemyImage.transform.localPosition = Vector2.Lerp(new Vector2(700f, -100f), startPosition3, elapsedTime4 / duration);
            enemyName.transform.localPosition = Vector2.Lerp(new Vector2(-350, -275), startPosition4, elapsedTime4 / duration);
            elapsedTime4 += Time.deltaTime;
            yield return null;
        }

        // Resetting to the captured positions keeps a later cutscene from starting out of place.
        borderUp.transform.localPosition = startPosition1;
        borderDown.transform.localPosition = startPosition2;
        enemyImage.transform.localPosition = startPosition3;
        enemyName.transform.localPosition = startPosition4;
        // Mode 5 makes GameManager show the lose canvas once the dialogue ends.
        GameManager.instance.currentMode = 5;
    }
}
