/*
 * Shows short status messages in a single label. ShowText sets the text, display time and colour
 * scheme, then restarts a coroutine that bounces the label up and back, waits, and fades the
 * widget out. New messages are dropped during the bounce; after it, a new message cancels the
 * pending fade and starts over.
 */
using System.Collections;

using UnityEngine;
using System.Collections.Generic;

public enum InfoLogTextColor
{
    Green,
    Yellow,
    Red,
    /// <summary>
    /// None is the initial _currentColor, so the first Green, Yellow or Red request always applies;
    /// passing None changes no colours.
    /// </summary>
    None,
}

public class InfoLogTextController : MonoBehaviour
{
    public UIWidget WidgetToFade;
    public UILabel TextLabel;
    public float TextShowTime;

    public Color GreenColorTop;
    public Color GreenColorBottom;
    public Color GreenColorOutline;

    public Color YellowColorTop;
    public Color YellowColorBottom;
    public Color YellowColorOutline;

    public Color RedColorTop;
    public Color RedColorBottom;
    public Color RedColorOutline;

    private float _showTime = 0;
    /// <summary>
    /// False only during the bounce phase of ShowTextCoroutine.
    /// </summary>
    private bool _canInterrupt = true;
    private InfoLogTextColor _currentColor = InfoLogTextColor.None;

    public void ShowText(string textToShow, float delay = -1, InfoLogTextColor color = InfoLogTextColor.Green)
    {
        if (!_canInterrupt)
            return;


        // Stops the previous message's coroutine so its fade cannot hide the new text.
        StopAllCoroutines();

        TextLabel.text = textToShow;
        // -1 means use TextShowTime; any other value, including 0, is taken as the display time.
        _showTime = delay != -1 ? delay : TextShowTime;

        ChangeTextColor(color);

        StartCoroutine(ShowTextCoroutine());
    }

    private void ChangeTextColor(InfoLogTextColor color)
    {
        // Skips reassigning gradient and outline when the scheme is unchanged.
        if (_currentColor == color)
            return;

        _currentColor = color;

        switch (color)
        {
            case InfoLogTextColor.Green:
                TextLabel.gradientTop = GreenColorTop;
                TextLabel.gradientBottom = GreenColorBottom;
                TextLabel.effectColor = GreenColorOutline;
                break;
            case InfoLogTextColor.Red:
                TextLabel.gradientTop = RedColorTop;
                TextLabel.gradientBottom = RedColorBottom;
                TextLabel.effectColor = RedColorOutline;
                break;
            case InfoLogTextColor.Yellow:
                TextLabel.gradientTop = YellowColorTop;
                TextLabel.gradientBottom = YellowColorBottom;
                TextLabel.effectColor = YellowColorOutline;
                break;
        }
    }



    private IEnumerator ShowTextCoroutine()
    {
        _canInterrupt = false;

        WidgetToFade.alpha = 1;
        var currPosition = Vector3.zero;
        TextLabel.transform.localPosition = currPosition;

        var fadeTime = 0f;
        // The label rises at 40 units per second for about 0.25 s, peaking near 10, then falls
        // back the same way; the reset to zero afterwards removes overshoot from the last frame
        // step.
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
        _canInterrupt = true;

        // Times above 2 are shortened by 1.5, so 3 waits 1.5 s, while 2 or less waits in full; a
        // one-second fade follows.
        yield return new WaitForSeconds(_showTime > 2 ? _showTime - 1.5f : _showTime);

        fadeTime = 1;
        while (fadeTime > 0f)
        {
            fadeTime -= Time.deltaTime;
            WidgetToFade.alpha = fadeTime;
            yield return new WaitForEndOfFrame();
        }
        WidgetToFade.alpha = 0;
    }


    void Start()
    {
    }

    void Update()
    {
    }
}
