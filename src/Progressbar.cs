using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading overlay in front of the More Apps page. Its bar fills while the page loads (with
/// fake progress where asked); fadeOut fills it, fades it out and then calls done. openPinhole
/// opens it from the middle after a failed load, without done.
/// </summary>
public class Progressbar : MonoBehaviour
{
    public CanvasGroup group;
    public Image bar;
    public GameObject pinhole;

    static Progressbar instance;
    static Action onLoaded;
    static Action onDone;

    void Awake()
    {
        instance = this;
        gameObject.SetActive(false);
    }

    public static void add(Action load, Action loaded, Action done, bool fakeLoading)
    {
        onLoaded = loaded;
        onDone = done;
        instance.gameObject.SetActive(true);
        instance.group.alpha = 1f;
        instance.setProgress(0f);
        if (fakeLoading)
        {
            // The fake progress slows down towards 90% until the page answers.
            LeanTween.value(instance.bar.gameObject, instance.setProgress, 0f, 0.9f, 3f).setEase(LeanTweenType.easeOutCubic);
        }
        load();
    }

    public static void stopFakeLoading()
    {
        LeanTween.cancel(instance.bar.gameObject);
    }

    public static void fadeOut()
    {
        instance.setProgress(1f);
        if (onLoaded != null)
        {
            onLoaded();
        }
        LeanTween.alphaCanvas(instance.group, 0f, 0.3f).setOnComplete(() =>
        {
            instance.gameObject.SetActive(false);
            onDone();
        });
    }

    public static void openPinhole()
    {
        LeanTween.scale(instance.pinhole, new Vector3(10f, 10f, 10f), 0.4f).setEase(LeanTweenType.easeOutCubic).setOnComplete(() =>
        {
            instance.gameObject.SetActive(false);
            instance.pinhole.transform.localScale = Vector3.one;
        });
    }

    void setProgress(float progress)
    {
        bar.transform.localScale = new Vector3(progress, 1f, 1f);
    }
}
