/*
 * Shows a UILabel caption that fades in, holds and fades out. ShowText resets the label to
 * transparent and starts a sequence coroutine. That coroutine runs a fade-in alpha coroutine,
 * waits out the fade and hold time, runs a fade-out and then disables the label. For example,
 * ShowText(text, 3, 4, 2) reaches full opacity at 3 s, starts fading at 7 s and hides the label at
 * 9 s.
 */
using UnityEngine;
using System.Collections;

public class FullScreenTextController : MonoBehaviour
{
    public UILabel Text;

    private Color _textColor;

    void Awake()
    {
        _textColor = Text.color;
        Text.enabled = false;
    }

    public void ShowText(string text, float fadeInTime, float showTime, float fadeOutTime)
    {
        // A message still fading would hide this one at its own end, so it is stopped.
        StopAllCoroutines();
        Text.text = text;
        Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, 0);
        Text.enabled = true;
        StartCoroutine(ShowAndHideText(text, fadeInTime, showTime, fadeOutTime));
    }

    private IEnumerator ShowAndHideText(string text, float fadeInTime, float showTime, float fadeOutTime)
    {
        StartCoroutine(ChangeAlpha(fadeInTime, 0, 1));
        // The fade-in runs in parallel, so this single wait covers both the fade-in and the hold.
        yield return new WaitForSeconds(fadeInTime + showTime);

        StartCoroutine(ChangeAlpha(fadeOutTime, 1, 0));
        yield return new WaitForSeconds(fadeOutTime);
        Text.enabled = false;
    }

    private IEnumerator ChangeAlpha(float time, float from, float to)
    {
        float timeChange = 0;
        while (timeChange < time)
        {
            Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, Mathf.Lerp(from, to, timeChange/time));
            timeChange += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Text.color = new Color(Text.color.r, Text.color.g, Text.color.b, to);
        yield break;
    }
}
