using UnityEngine;

public class TG_LanguageItem : MonoBehaviour 

{
    public GameObject checkMark;    //  Mark that shown if language is selected
    public string id;               //  Language code

}
