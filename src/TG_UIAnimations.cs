/*
 * Plays DOTweenAnimation components by id on two lists, tweens and tweens2, and activates this
 * object first so they can run. FadeOut can wait for a delay counted in Update with unscaled time,
 * so the delay still passes while Time.timeScale is 0.
 */
using UnityEngine;
using DG.Tweening;

public class TG_UIAnimations : MonoBehaviour
{
    public System.Collections.Generic.List<DOTweenAnimation> tweens;
    public System.Collections.Generic.List<DOTweenAnimation> tweens2;

    /// <summary>
    /// State for a delayed FadeOut: the real seconds elapsed, whether one is pending, and its
    /// delay.
    /// </summary>
    float currTime;
    bool invokeUsed;
    float invokeDelay;
    // Use this for initialization
    void Start()
    {

    }

	/// <summary>
	/// Restarts every tween in the list, whatever its id; ReverseAll plays each one backwards.
	/// </summary>
	public void RestartAll(System.Collections.Generic.List<DOTweenAnimation> doTweens)
	{
		int size = doTweens.Count;
		for (int i =0 ; i < size; i++)
		{
			DOTweenAnimation tween = doTweens[i];
			tween.DORestart();
		}
	}

	public void ReverseAll(System.Collections.Generic.List<DOTweenAnimation> doTweens)
	{
		int size = doTweens.Count;
		for (int i =0 ; i < size; i++)
		{
			DOTweenAnimation tween = doTweens[i];
			tween.DOPlayBackwards();
		}
	}

    public void RestartAllByID(string id, System.Collections.Generic.List<DOTweenAnimation> doTweens, bool disableWhenComplete = false)
    {
        int size = doTweens.Count;
        for (int i = 0; i < size; i++)
        {
            DOTweenAnimation tween = doTweens[i];
            tween.DORestartById(id);
        }
    }

	public void FadeIn()
	{
		this.gameObject.SetActive(true);
        RestartAllByID("fadeIn", tweens);
    }

	public void FadeOut(float delay = 0)
	{
		if(delay <= 0)
		{

			this.gameObject.SetActive(true);
			RestartAllByID("fadeOut", tweens);
		}
		else
		{
			// Starts or restarts the countdown, so a second call before it fires replaces the
			// delay. Update runs only while this object is active; for example, FadeOut(0.5) fires
			// after about half a second of active frames.
			currTime = 0;
			invokeUsed = true;
			invokeDelay = delay;
		}

	}

	void Update()
	{
		if( invokeUsed)
		{
			currTime += Time.unscaledDeltaTime;
			if(currTime >= invokeDelay)
			{
				currTime = 0;
				this.gameObject.SetActive(true);
				RestartAllByID("fadeOut", tweens);
				invokeUsed = false;
			}
		}
	}
    private void FadeOutDelay()
    {
        this.gameObject.SetActive(true);
        RestartAllByID("fadeOut", tweens);
    }

    public void FadeIn2()
	{
		this.gameObject.SetActive(true);
        RestartAllByID("fadeIn", tweens2);
    }
	public void FadeOut2()
	{
		this.gameObject.SetActive(true);
        RestartAllByID("fadeOut", tweens2);
    }

    public void DisableGameObject()
    {
        this.gameObject.SetActive(false);
    }
}
