/*
 * Shows a one-line message in a label with a short bounce, then fades it out. ShowText starts the
 * effect as a coroutine. The coroutine clears the shared _canInterrupt flag for the length of the
 * bounce, so ShowText calls that arrive during it are dropped rather than queued.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class InfoLogTextController : MonoBehaviour
{
    public UIWidget WidgetToFade;

    public UILabel TextLabel;

    public float TextShowTime;

    private float _showTime;

    private bool _canInterrupt = true;

    public void ShowText(string textToShow)
    {
        if (_canInterrupt)
        {
            // Stops any earlier run so its fade cannot overlap this one.
            StopAllCoroutines();
            TextLabel.text = textToShow;
            _showTime = TextShowTime;
            StartCoroutine(ShowTextCoroutine());
        }
    }

    IEnumerator ShowTextCoroutine()
    {
        _canInterrupt = false;
        WidgetToFade.alpha = 1;

        Vector3 currPosition = Vector3.zero;

        TextLabel.transform.localPosition = currPosition;

        var fadeTime = 0f;
        // The label rises 40 units per second for about 0.25 s and peaks near y = 10; the next
        // loop brings it back down over the same time.
        while (fadeTime < 0.25f)
        {
            fadeTime += Time.deltaTime;

            currPosition.y = fadeTime * 40;

            TextLabel.transform.localPosition = currPosition;

            yield return new WaitForEndOfFrame();
        }

        while (fadeTime > 0f)
        {
            fadeTime -= Time.deltaTime;

            currPosition.y = fadeTime * 40;

            TextLabel.transform.localPosition = currPosition;

            yield return new WaitForEndOfFrame();
        }

        TextLabel.transform.localPosition = Vector3.zero;
        // From here a new ShowText call cancels the pending fade and restarts the effect.
        _canInterrupt = true;

        yield return new WaitForSeconds(TextShowTime - 1.5f);
        fadeTime = 1;

        // Alpha falls from 1 to 0 over about one second.
        while (fadeTime > 0)
        {
            fadeTime -= Time.deltaTime;
            WidgetToFade.alpha = fadeTime;
            yield return new WaitForEndOfFrame();
        }
        
        WidgetToFade.alpha = 0;
    }

    // Use this for initialization
    void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	}
}
