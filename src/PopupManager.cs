/*
 * Shows and hides one popup with coroutine animations: an optional fade of a background image's
 * alpha along an easing curve, then a scale of the popup object along a second curve. Show and
 * hide requests are dropped while _isAnimatingPopup is set. Each sequence routine sets that flag,
 * chains its fade and scale steps in order by yielding on nested coroutines, then clears it. Start
 * deactivates both objects, so they appear only through ShowPopup.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
public class PopupManager : SingletonBase<PopupManager>
{
    public Image fadeBackground;
    public GameObject popupObject;

    [Header("Spawning")]
    public AnimationCurve fadeEasingCurve;
    public float fadeEasingSpeed;
    public AnimationCurve popupEasingCurve;
    public float popupEasingSpeed;
    /// <summary>
    /// Set for the whole of a show or hide sequence. Because it is public, other code that writes
    /// it can block or release requests.
    /// </summary>
    public bool _isAnimatingPopup = false;



    void Start()
    {
        fadeBackground.gameObject.SetActive(false);
        popupObject.gameObject.SetActive(false);
    }


    public void ShowPopup(bool useBackgroundFade, Utils.Popups popupType)
    {
        // A request that arrives mid-animation is discarded, not queued, so a HidePopup call made
        // during a show does nothing.
        if (!_isAnimatingPopup)
        {
            if (useBackgroundFade)
            {
                StartCoroutine(ShowPopupWithFadeRoutine());
            }
            else
            {
                StartCoroutine(ShowPopupRoutine());
            }
        }
    }
    public void HidePopup()
    {
        if (!_isAnimatingPopup)
            StartCoroutine(HidePopupRoutine());
    }
    IEnumerator ShowPopupWithFadeRoutine()
    {
        _isAnimatingPopup = true;
        // Yielding on the nested coroutine makes the popup start scaling only after the fade loop
        // has finished.
        yield return StartCoroutine(FadeBackgroundRoutine(1));
        yield return StartCoroutine(ScaleRoutine(1, popupObject));
        _isAnimatingPopup = false;
    }
    IEnumerator ShowPopupRoutine()
    {
        _isAnimatingPopup = true;
        yield return StartCoroutine(ScaleRoutine(1, popupObject));
        _isAnimatingPopup = false;
    }

    IEnumerator HidePopupRoutine()
    {
        _isAnimatingPopup = true;
        // The background is active only if the popup was shown with a fade, so this chooses
        // whether to fade it out too.
        if (fadeBackground.IsActive())
        {
            // Hiding runs the reverse of the show order: the popup shrinks first, then the
            // background fades.
            yield return StartCoroutine(ScaleRoutine(-1, popupObject));
            yield return StartCoroutine(FadeBackgroundRoutine(-1));
        }
        else
        {
            yield return StartCoroutine(ScaleRoutine(-1, popupObject));
        }
        _isAnimatingPopup = false;
    }
    /// <summary>
    /// A negative direction runs progress from 1 down to 0, and anything else runs it from 0 up to
    /// 1. Each frame moves progress by deltaTime times fadeEasingSpeed, so a speed of 2 gives a
    /// fade of about half a second. The curve maps progress to alpha, and RGB stays as it was at
    /// the start.
    /// </summary>
    IEnumerator FadeBackgroundRoutine(int direction)
    {
        bool process = true;
        Color origColor = fadeBackground.color;
        if (direction < 0)
        {
            float progress = 1;
            while (process)
            {
                progress -= Time.deltaTime * fadeEasingSpeed;
                float alpha = fadeEasingCurve.Evaluate(progress);
                fadeBackground.color = new Color(origColor.r, origColor.g, origColor.b, alpha);
                // The loop stops after the frame in which progress passes 0, so the last alpha is
                // the curve's value at or just below 0.
                if (progress <= 0)
                    process = false;
                yield return new WaitForEndOfFrame();
            }
            // The object is deactivated only after the loop, so the fade-out stays visible.
            fadeBackground.gameObject.SetActive(false);
        }
        else
        {

            // The object is activated before the first frame so the fade-in can be seen.
            fadeBackground.gameObject.SetActive(true);
            float progress = 0;
            while (process)
            {
                progress += Time.deltaTime * fadeEasingSpeed;
                float alpha = fadeEasingCurve.Evaluate(progress);
                fadeBackground.color = new Color(origColor.r, origColor.g, origColor.b, alpha);
                if (progress >= 1)
                    process = false;
                yield return new WaitForEndOfFrame();
            }
        }
    }
    /// <summary>
    /// The parameter hides the field of the same name, and the curve value is applied as a uniform
    /// scale on all three axes.
    /// </summary>
    IEnumerator ScaleRoutine(int direction, GameObject popupObject)
    {
        bool process = true;
        if (direction < 0)
        {
            float progress = 1;
            while (process)
            {
                progress -= Time.deltaTime * popupEasingSpeed;
                float scale = popupEasingCurve.Evaluate(progress);
                popupObject.transform.localScale = new Vector3(scale, scale, scale);
                if (progress <= 0)
                    process = false;
                yield return new WaitForEndOfFrame();
            }
            popupObject.gameObject.SetActive(false);
        }
        else
        {

            popupObject.gameObject.SetActive(true);
            float progress = 0;
            while (process)
            {
                progress += Time.deltaTime * popupEasingSpeed;
                float scale = popupEasingCurve.Evaluate(progress);
                popupObject.transform.localScale = new Vector3(scale, scale, scale);
                if (progress >= 1)
                    process = false;
                yield return new WaitForEndOfFrame();
            }
        }
    }
}
