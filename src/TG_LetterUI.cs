/*
 * Shows the current text as one UI letter per character, then highlights letters as play advances.
 * SpawnTextUI builds the letters from TG_StaticVars.instance.textCurrent into savedText.
 * ActivateText fades the panel in, turns the letter at textIndex - 1 white and fades out a second
 * later. ResetText waits, destroys every letter and rebuilds the letters from whatever text is
 * current at that point.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TG_LetterUI : MonoBehaviour {

    public GameObject basetextPrefab;
    public Transform textParent;
    List<Text> savedText;

    void Awake()
    {
        // Created in Awake so the list exists before Start calls SpawnTextUI.
        savedText = new List<Text>();
    }

    // Use this for initialization
    void Start () {
        SpawnTextUI();

    }



    void SpawnTextUI()
    {
        string s = TG_StaticVars.instance.textCurrent;

        int l = s.Length;

        // An empty string spawns no letters.
        for (int i = 0; i < l; i++)
        {
            GameObject g = Instantiate(basetextPrefab);
            RectTransform r = g.GetComponent<RectTransform>();
            r.SetParent(textParent, false);
            r.localScale = Vector3.one;

            Text t = g.GetComponent<Text>();

            t.text = s[i].ToString();
            
            
            t.color = Color.black;

            savedText.Add(t);
        }
    }

    public void ActivateText()
    {
        gameObject.SetActive(true);
        StartCoroutine(DoActivateText());
    }

    IEnumerator DoActivateText () {
        TG_UIAnimations uiAnim = gameObject.GetComponent<TG_UIAnimations>();
        yield return null;
        uiAnim.FadeIn();

        yield return null;
        // textIndex counts from 1, so a value of 3 lights savedText[2], the third letter. It must
        // lie between 1 and the letter count, or the indexer throws.
        int currentTextIndex = TG_StaticVars.instance.textIndex - 1;
        savedText[currentTextIndex].color = Color.white;

        yield return new WaitForSeconds(1f);
        uiAnim.FadeOut(1f);

    }

    public void ResetText()
    {
        gameObject.SetActive(true);
        StartCoroutine(DoReset());
    }

    IEnumerator DoReset()
    {

        yield return new WaitForSeconds(2.2f);
        for (int i = 0; i < savedText.Count; i++)
        {
            Destroy(savedText[i].gameObject);
        }

        yield return null;
        savedText.Clear();

        yield return null;
        SpawnTextUI();
    }

  

   
}
