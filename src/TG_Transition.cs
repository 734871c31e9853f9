/*
 * Fades a full-screen Image to opaque, loads sceneName when that fade ends, then fades back out
 * and disables the image; Start begins this at once. Both tweens use unscaled time through
 * SetUpdate(true), so they run even while Time.timeScale is 0.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using ArabicSupport;
using UnityEngine.UI;

public class TG_Transition : MonoBehaviour
{
    public static TG_Transition instance;
    private Image image;
    public float fadeDuration;
    public string sceneName;

    void Awake()
    {
        // A newer instance replaces the old one, and Destroy removes only the old component.
        if (instance != null)
        {
            Destroy(instance);
        }
        instance = this;
        image = GetComponent<Image>();
    }

    // Use this for initialization
    void Start()
    {
        FadeIn();
    }


    public void FadeIn()
    {
        image.enabled = true;
        image.DOFade(1.0f, fadeDuration).OnComplete(ChangeScene).SetUpdate(true);
    }

    public void ChangeScene()
    {
        this.LoadScene();
        this.FadeOut();
        // Resets time because a screen such as TG_UpdateScreen or the tutorial may have left
        // timeScale at 0.
        Time.timeScale = 1f;
        TG_SoundManager.instance.stopMotorSound();
    }

    public void FadeOut()
    {
        image.enabled = true;
        image.DOFade(0.0f, fadeDuration).OnComplete(Disable).SetUpdate(true);
    }

    public void Disable()
    {
        image.enabled = false;
    }

    public void LoadScene()
    {
        SceneManager.LoadScene(sceneName);
    }
}
