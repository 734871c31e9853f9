/*
 * Replaces the hero shown in heroPlaceHolder with the costume last picked in TG_PlayerManager,
 * keeping the old hero's anchored position.
 */
using UnityEngine;

public class TG_NewHeroJoins : MonoBehaviour {

    public TG_UIAnimations uiAnimation;

    public GameObject heroPlaceHolder;

	public void ChangeHero()
    {
      

        // The placeholder must have at least one child. Its position is read before Destroy, which
        // is deferred, removes it.
        Transform trans = heroPlaceHolder.transform.GetChild(0);
        Vector3 savedPos = trans.GetComponent<RectTransform>().anchoredPosition;
        Destroy(trans.gameObject);

       
        GameObject hero = Instantiate(TG_PlayerManager.instance.lastCostumePicked.costumeSelectionPrefab);
        Vector3 size = hero.transform.localScale;
        // Scale is forced to 200 by 200, whatever the prefab holds.
        size.Set(200, 200, 1);
        hero.transform.localScale = size;
        TG_HeroSelection heroSel = hero.GetComponent<TG_HeroSelection>();
        heroSel.baseLocked.SetActive(false);
        heroSel.baseUnlocked.SetActive(false);
        heroSel.PoseMode();
        hero.transform.SetParent(heroPlaceHolder.transform, false);
        hero.GetComponent<RectTransform>().anchoredPosition = savedPos;
        

        
    }

}
