/*
 * Runs the tutorial's speech balloon. Each step is an array of hidden Text objects whose text,
 * font and size are copied into the main character's balloon and typed out letter by letter while
 * Time.timeScale is 0. Each ShowTap call is a tap: during typing it completes the line, after
 * typing it moves to the next entry, and after the last line it ends the step and returns false.
 * NextTutorial picks the array from TG_StaticVars.instance.tutorialStep, and HideBlind takes the
 * whole presentation down.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TG_TutorialScreen : MonoBehaviour
{
    public GameObject[] tapEnemy;
    public GameObject[] tapObstacle;
    public GameObject[] tapCoin;
    public GameObject[] tapJump;
    public GameObject[] tapJump2;
    public GameObject[] tapFinished;
    /// <summary>
    /// Index of the shown entry in the current array, and that array's length; both are set on the
    /// first unforced call.
    /// </summary>
    public int currentCounter;
    public int currentSize;

    /// <summary>
    /// The typing coroutine, its completion flag, and the full text of the line being typed, which
    /// is used to finish it on an early tap.
    /// </summary>
    private Coroutine animateCourotine;
    private bool corotineFinished;
    private string lastText = string.Empty;

    /// <summary>
    /// Steps 0 to 5 map in order to enemy, coin, obstacle, jump, jump2 and finished. It returns
    /// false only when that step's array is exhausted, and true for any other step value.
    /// </summary>
    public bool NextTutorial()
    {
        bool result = true;

        if (TG_StaticVars.instance.tutorialStep == 0)
        {
            result = ShowTapEnemy(true);
            if (!result)
            {
                return false;
            }
        }
		else if (TG_StaticVars.instance.tutorialStep == 1)
        {
            result = ShowTapCoin(true);
            if (!result)
            {
                return false;
            }
        }
		else if (TG_StaticVars.instance.tutorialStep == 2)
        {
			result = ShowTapObstacle(true);
			if (!result)
			{
				return false;
			}
		}
		else if (TG_StaticVars.instance.tutorialStep == 3)
		{
			result = ShowTapJump(true);
			if (!result)
			{
				return false;
			}
		}
        else if (TG_StaticVars.instance.tutorialStep == 4)
        {
            result = ShowTapJump2(true);
            if (!result)
            {
                return false;
            }
        }
        else if (TG_StaticVars.instance.tutorialStep == 5)
        {
            result = ShowTapFinished(true);
            if (!result)
            {
                return false;
            }
        }

        return true;
    }

    public bool ShowTap(bool forced, GameObject[] objs)
    {
        // Acts only when the balloon is hidden or forced is true. The first-call branch runs only
        // on an unforced call with the balloon hidden, so forced calls, such as those from
        // NextTutorial, always advance the counter.
        if (!TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy || forced)
        {
            TG_StaticVars.instance.tutorialPaused = true;
            HideAll();

            Text txt = TG_PlayerManager.instance.mainCharControl.balloonChatText;

            //first call
            if (!forced && !TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.activeInHierarchy)
            {
                currentCounter = 0;
                currentSize = objs.Length;
                TG_StaticVars.instance.fingerTap.parent.gameObject.SetActive(true);
                TG_StaticVars.instance.tutorialBlind.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("fadeIn");
            }
            //not first call
            else
            {
                currentCounter++;
                //finish
                if (currentCounter >= currentSize)
                {
                    if (corotineFinished)
                    {
                        TG_StaticVars.instance.tutorialPaused = false;
                        return false;
                    }
                    else
                    {
                        if (animateCourotine != null)
                        {
                            StopCoroutine(animateCourotine);
                        }
                        txt.text = lastText;
                        corotineFinished = true;
                        currentCounter--;
                        TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
                        TG_StaticVars.instance.goTap.gameObject.SetActive(true);
                        return true;
                    }
                }
            }

            objs[currentCounter].SetActive(true);

            // Freezes game time; the typing below waits on real time, so it still advances.
            Time.timeScale = 0;
			TG_StaticVars.instance.tutorialAbleToContinue = true;
			TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
            TG_StaticVars.instance.goTap.gameObject.SetActive(false);

			TG_StaticVars.instance.zoomIn = true;
            //clone text
            TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive(true);

            Text othertxt = objs[currentCounter].GetComponent<Text>();
            txt.text = othertxt.text;
            txt.font = othertxt.font;
            txt.fontSize = othertxt.fontSize;
            // A running coroutine means an earlier line exists. If it had finished, the new line
            // is typed; if not, it is completed from lastText and the counter moves back, so the
            // next tap shows the entry that was skipped.
            if (animateCourotine != null)
            {
                StopCoroutine(animateCourotine);
                if (corotineFinished)
                {
                    corotineFinished = false;
                    animateCourotine = StartCoroutine(AnimateText(txt));
                }
                else
                {
                    txt.text = lastText;
                    corotineFinished = true;
                    currentCounter--;
                    TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
                    TG_StaticVars.instance.goTap.gameObject.SetActive(false);
                }
            }
            else
            {
                corotineFinished = false;
                animateCourotine = StartCoroutine(AnimateText(txt));
            }

        }

        return true;
    }

    public bool ShowTapEnemy(bool forced = false)
    {
        return ShowTap(forced, tapEnemy);
    }

    public bool ShowTapObstacle(bool forced = false)
    {
        return ShowTap(forced, tapObstacle);
    }

    public bool ShowTapCoin(bool forced = false)
    {
        return ShowTap(forced, tapCoin);
    }
	public bool ShowTapJump(bool forced = false)
	{
		return ShowTap(forced, tapJump);
	}

	public bool ShowTapJump2(bool forced = false)
    {
        return ShowTap(forced, tapJump2);
    }

    public bool ShowTapFinished(bool forced = false)
    {
        return ShowTap(forced, tapFinished);
    }

    /// <summary>
    /// Saves the complete text in lastText, then appends one character with a sound every 0.01 real
    /// seconds. At the end it shows goTap on the last entry (currentCounter &gt;= currentSize - 1)
    /// and fingerTap otherwise.
    /// </summary>
    IEnumerator AnimateText(Text text)
    {
        string strComplete = text.text;
        lastText = strComplete;
        int i = 0;
        text.text = string.Empty;
        while (i < strComplete.Length)
        {
            TG_SoundManager.instance.playTextSound();
            text.text += strComplete[i++];
            yield return WaitForRealSeconds(0.01f);
        }
        corotineFinished = true;
        if (currentCounter >= currentSize - 1)
        {
            TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
            TG_StaticVars.instance.goTap.gameObject.SetActive(true);
        }
        else
        {
            TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
            TG_StaticVars.instance.goTap.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Uses realtimeSinceStartup rather than WaitForSeconds, which follows scaled time and would
    /// stall while timeScale is 0.
    /// </summary>
    public static IEnumerator WaitForRealSeconds(float delay)
    {
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
    }

    public void HideArray(GameObject[] objs)
    {
        int size = objs.Length;
        for (int i = size - 1; i >= 0; i--)
        {
            objs[i].SetActive(false);
        }
    }

    public void HideAll()
    {
        HideArray(tapEnemy);
        HideArray(tapObstacle);
        HideArray(tapCoin);
        HideArray(tapJump);
        HideArray(tapJump2);
        HideArray(tapFinished);
        TG_StaticVars.instance.fingerTap.gameObject.SetActive(false);
        TG_StaticVars.instance.goTap.gameObject.SetActive(false);
    }

    /// <summary>
    /// Fades the blind out, clears zoomIn and hides the balloon; the closing HideAll also hides
    /// every entry and both tap prompts.
    /// </summary>
    public void HideBlind()
    {
        TG_StaticVars.instance.fingerTap.gameObject.SetActive(true);
        TG_StaticVars.instance.tutorialBlind.GetComponent<DG.Tweening.DOTweenAnimation>().DORestartById("fadeOut");
        TG_StaticVars.instance.zoomIn = false;
        TG_PlayerManager.instance.mainCharControl.balloonChatGameObject.SetActive(false);
        HideAll();
    }
}
