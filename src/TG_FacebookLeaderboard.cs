/*
 * Draws the Facebook friends leaderboard from TG_FacebookController's data. Each frame Update
 * scrolls the content while an arrow is held, then polls doneLoadingData. Once it is set, the list
 * is non-empty and a session exists, the rows are sorted and laid out a single time per enable by
 * reusing, hiding or recreating row objects. Disabling the object clears isSpawned so the rows are
 * rebuilt the next time it is shown.
 */
using UnityEngine;
using Facebook.Unity;
using Facebook.MiniJSON;
using System.Collections.Generic;
using UnityEngine.UI;

public class TG_FacebookLeaderboard : MonoBehaviour {

	#region PlayerProperties
	[SerializeField]
	private RectTransform contentPanel;
	[SerializeField]
	private GameObject contentPrefab;
	[SerializeField]
	private GameObject nodataGO;
	[SerializeField]
	private GameObject loadingPanelGO;
	[SerializeField]
	private List<TG_LeaderboardItem> leaderboardContents;
	#endregion

	#region Navigation
	[Header("Navigation Setting")]
	[SerializeField]
	private GameObject navigationGO;
	[SerializeField]
	private Image upButton;
	[SerializeField]
	private Image downButton;
	[SerializeField]
	private Sprite pressedSprite;
	[SerializeField]
	private Sprite normalSprite;
	[SerializeField]
	private float scrollSpeed;
	/// <summary>
	/// Set and cleared by the _SetUp and _SetDown methods; Update moves the content while either is
	/// true, and up takes precedence if both are.
	/// </summary>
	private bool up;
	private bool down;
	#endregion

	[SerializeField]
	private bool isSpawned = false;

	void OnDisable() {
		isSpawned = false;
	}

	void Update() {

		if (up) {
			Vector2 pos = contentPanel.anchoredPosition;
			// Unscaled time keeps scrolling working while Time.timeScale is 0.
			pos.y -= scrollSpeed * Time.unscaledDeltaTime;
			contentPanel.anchoredPosition = pos;
		} else if(down) {
			Vector2 pos = contentPanel.anchoredPosition;
			pos.y += scrollSpeed * Time.unscaledDeltaTime;
			contentPanel.anchoredPosition = pos;
		}

		bool doneData = TG_FacebookController.instance.doneLoadingData;
		int size = TG_FacebookController.instance.friendDatas.Count;

		if(doneData && size > 0 && TG_FacebookController.instance.GetLoginStatus()) {
			if(!isSpawned) {
				List<TG_FacebookController.FBData> datas = TG_FacebookController.instance.friendDatas;
				// Sorts the controller's own list in place, not a copy.
				TG_FacebookController.instance.SortFbData (datas);
				isSpawned = true;
				SpawnLeaderboardContent(datas.Count, datas);
			}
			loadingPanelGO.SetActive (false);
			nodataGO.SetActive (false);
			navigationGO.SetActive (true);
		} else {
			// The loading panel is shown only if a login was recorded, and nothing in this branch
			// hides it.
			if(TG_FacebookController.instance.hasLoginFB) {
				loadingPanelGO.SetActive (true);
			}
			navigationGO.SetActive (false);
			nodataGO.SetActive (false);
		}
	}

	public void _SetUpTrue() {
		up = true;
		upButton.sprite = pressedSprite;
	}

	public void _SetUpFalse() {
		up = false;
		upButton.sprite = normalSprite;
	}

	public void _SetDownTrue() {
		down = true;
		downButton.sprite = pressedSprite;
	}

	public void _SetDownFalse() {
		down = false;
		downButton.sprite = normalSprite;
	}

	private void SpawnLeaderboardContent(int playerSize, List<TG_FacebookController.FBData> list) {

		// Equal counts reuse every row; more rows than players fill the first playerSize and hide
		// the rest; fewer rows destroy them all and create one per player. With 5 rows and 3
		// players, rows 1–3 are filled and rows 4 and 5 hidden.
		if (leaderboardContents.Count == playerSize) {
			for (int i = 0 ; i < playerSize ; i++) {
				TG_LeaderboardItem curr = leaderboardContents [i];
				curr.gameObject.SetActive (true);
				curr.rankText.text = "" + (i + 1);
				curr.nameText.text = "" + list [i].name;
				curr.scoreText.text = "" + list [i].score;
				curr.playerImage.sprite = list [i].photo;
				// The player's row is found by matching names and tinted red, so a friend with the
				// same name is tinted too.
				if (list [i].name == TG_FacebookController.instance.myData.name) {
					curr.ChangeColor (Color.red);
				} else {
					curr.ChangeColor (Color.white);
				}
			}
		} else if (leaderboardContents.Count > playerSize) {
			for (int i = 0 ; i < leaderboardContents.Count ; i++) {
				TG_LeaderboardItem curr = leaderboardContents [i];
				if (i < playerSize) {
					curr.rankText.text = "" + (i + 1);
					curr.nameText.text = "" + list [i].name;
					curr.scoreText.text = "" + list [i].score;
					curr.playerImage.sprite = list [i].photo;
					curr.gameObject.SetActive (true);
					if (list [i].name == TG_FacebookController.instance.myData.name) {
						curr.ChangeColor (Color.red);
					} else {
						curr.ChangeColor (Color.white);
					}
				} else {
					curr.gameObject.SetActive (false);
				}
			}
		} else {
			for (int i = 0 ; i < leaderboardContents.Count ; i++)
				Destroy (leaderboardContents [i].gameObject);
			leaderboardContents.Clear ();
			for (int i = 0 ; i < playerSize ; i++) {
				GameObject temp = Instantiate (contentPrefab);
				temp.SetActive (true);
				RectTransform item = temp.GetComponent<RectTransform> ();
				// Passing false keeps the prefab's local layout values instead of its world
				// position.
				item.SetParent (contentPanel, false);
				item.localScale = Vector3.one;
				TG_LeaderboardItem tempItem = temp.GetComponent<TG_LeaderboardItem> ();
				leaderboardContents.Add (tempItem);
				tempItem.rankText.text = "" + (i + 1);
				tempItem.nameText.text = "" + list [i].name;
				tempItem.scoreText.text = "" + list [i].score;
				tempItem.playerImage.sprite = list [i].photo;
				if (list [i].name == TG_FacebookController.instance.myData.name) {
					tempItem.ChangeColor (Color.red);
				} else {
					tempItem.ChangeColor (Color.white);
				}
			}
		}
	}
}
