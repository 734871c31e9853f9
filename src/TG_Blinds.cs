/*
 * Fades this object's Image to opaque or to transparent over fadeDuration using DOTween. FadeOut
 * turns the Image off when it finishes, so it stops drawing and blocking clicks.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class TG_Blinds : MonoBehaviour
{

    Image image;
    public float fadeDuration;

    private void Start()
    {
        image = GetComponent<Image>();
    }

    public void FadeIn()
    {
        // The Image is fetched again here because FadeIn can be called before Start has run.
        if (image == null)
        {
            image = GetComponent<Image>();
        }

        image.enabled = true;

        image.DOFade(1, fadeDuration).OnComplete(fadeInComplete);
    }

    public void fadeInComplete()
    {

    }

    public void FadeOut()
    {
        if (image == null)
        {
            image = GetComponent<Image>();
        }
        image.enabled = true;
        image.DOFade(0, fadeDuration).OnComplete(Disable);

    }

    public void Disable()
    {
        image.enabled = false;

    }
}
