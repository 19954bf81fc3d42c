using UnityEngine;
using System.Collections;

[RequireComponent(typeof(CanvasGroup))]
public class UI_Fade : MonoBehaviour {
    const float FADE_TIME = 0.5f;

    public IEnumerator Fade(float targetAlpha) {
        CanvasGroup canvasGroup = GetComponent<CanvasGroup>();
        float startAlpha = canvasGroup.alpha;
        float t = 0f;

        while (t < FADE_TIME) {
            canvasGroup.alpha = Mathf.Lerp(startAlpha, targetAlpha, t / FADE_TIME);
            t += Time.deltaTime;
            yield return null;
        }

        canvasGroup.alpha = targetAlpha;
    }
}
