/*
 * Shows an update prompt that freezes time until it is dismissed, and Hide sets timeScale back to
 * 1. When forceUpdate is true the dismiss button is hidden, so only the download link remains and
 * time stays frozen.
 */
using UnityEngine;
using UnityEngine.UI;

public class TG_UpdateScreen : MonoBehaviour
{

    public Text updateText;
    public Button downloadUpdate;
    public Button noUpdate;
    public string linkDownload;

    // Use this for initialization
    void Start()
    {
        downloadUpdate.onClick.AddListener(DownloadUpdate);
        noUpdate.onClick.AddListener(Hide);
    }

    public void Show(string text, string link, bool forceUpdate)
    {
        Time.timeScale = 0;
        this.gameObject.SetActive(true);
        noUpdate.gameObject.SetActive(!forceUpdate);
        updateText.text = text;
        linkDownload = link;
    }

    /// <summary>
    /// Opens the stored link, and the panel stays open.
    /// </summary>
    public void DownloadUpdate()
    {
        Application.OpenURL(linkDownload);
    }

    public void Hide()
    {
        Time.timeScale = 1;
        this.gameObject.SetActive(false);
    }
}
