/*
 * Leaderboard popup that loads global or friends scores from the game service, merges the player's
 * own entry into the top list, and shows rows built from contentPrefab. Each load is a two-step
 * chain of ActionScoresListLoaded handlers. LoadGlobalData or LoadFriendsData requests the
 * player's own score, HandleMyScoreThen* keeps it and requests the top maxPlayer scores, and
 * HandleGlobalData or HandleFriendsData builds LeaderboarData entries and passes them to
 * SpawnLeaderboardContent. All four handlers are unsubscribed before a chain starts, so switching
 * tabs mid-load drops the older chain. FadeIn pauses time, FadeOut restores it, and photos
 * arriving later are pushed into rows by index.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_LeaderboardScreen : MonoBehaviour

{

    /*****************************UI COMPONENTS**********************************/
    [Header("Leaderboard Setting")]
    [Tooltip("Google Play Leaderboard ID")]
    [SerializeField]
    string leaderboardID = "";

    /// <summary>
    /// Count passed to the top-scores request. The shown list can reach maxPlayer + 1 rows when the
    /// player ranks outside the top and their own score is merged in.
    /// </summary>
    [Range(1,30)]
    [SerializeField]
    int maxPlayer;

    /// <summary>
    /// UI units per unscaled second that the content panel moves while an arrow is held; unscaled
    /// time keeps scrolling alive while FadeIn has timeScale at 0.
    /// </summary>
    [SerializeField]
    float scrollSpeed;

    [Header("UI Componet")]
    [SerializeField]
    RectTransform contentPanel;

    [SerializeField]
    GameObject contentPrefab;

    [SerializeField]
    GameObject loadingPanelGO;

    [SerializeField]
    Button globalButton;

    [SerializeField]
    Button friendButton;

    [SerializeField]
    Text friendText;

    [SerializeField]
    Text globalText;

    [SerializeField]
    Text myRankingText;

    /// <summary>
    /// Both arrow images swap between normalSprite and pressedSprite to show their held state.
    /// </summary>
    [SerializeField]
    Image upButton;

    [SerializeField]
    Image downButton;

    [SerializeField]
    Sprite normalSprite;

    [SerializeField]
    Sprite pressedSprite;

    [SerializeField]
    Button backButton;

    /// <summary>
    /// Shown when a score request comes back with an error or as failed; hidden again when either
    /// tab starts a new load.
    /// </summary>
    [SerializeField]
    Text notifText;
    /**************************************************************************/


    [Header("Leaderboard Data")]
    public List<TG_LeaderboardItem> leaderboardContents;
    /// <summary>
    /// Time scale saved by FadeIn before pausing and restored by FadeOut. It stays 1 if FadeOut
    /// runs without a prior connected FadeIn.
    /// </summary>
    private float timescale = 1f;

    //METHODS HERE
    public void _SetUpTrue()
    {
        // Update keeps scrolling while this flag is true, so each _Set*True needs its matching
        // _Set*False to stop the movement.
        up = true;
        upButton.sprite = pressedSprite;
    }
    public void _SetUpFalse()
    {
        up = false;
        upButton.sprite = normalSprite;
    }
    public void _SetDownTrue()
    {
        down = true;
        downButton.sprite = pressedSprite;
    }
    public void _SetDownFalse()
    {
        down = false;
        downButton.sprite = normalSprite;
    }

    /** The container that holds data for Google Leaderboard **/
    [System.Serializable]
    public  class LeaderboarData
    {
        /// <summary>
        /// One displayed row. index is its position in the sorted list and tells AsssignPicture
        /// which TG_LeaderboardItem receives the photo; isMe selects the red tint.
        /// </summary>
        public string name;
        public int rank;
        public long score;
        public Sprite playerSprite;
        public int index;
        public string id;
        public bool isMe;
    }

    //constains data about global leaderboard
    public List<LeaderboarData> globalLeaderboardData;

    //constains data about friends leaderboard
    public List<LeaderboarData> friendsLeaderboardData;

    /// <summary>
    /// Each counter counts photos ready for the current list. When it reaches the list size inside
    /// a photo callback, MakeListenersNull clears the players' photo delegates.
    /// </summary>
    private int globalPhotoLoadedCounter;
    private int globalPhotoSize;
    private int friendPhotoLoadedCounter;
    private int friendPhotoSize;

    /// <summary>
    /// Score lists kept after rows are built so MakeListenersNull can reach each player whose photo
    /// event was subscribed.
    /// </summary>
    private List<UM_Score> globalTempList;
    private List<UM_Score> friendsTempList;
    /// <summary>
    /// The player's own score from the first step of a chain, merged into the top list by the
    /// second step.
    /// </summary>
    private UM_Score myUmScore;

    private void Awake()
    {
        // Uses the mobile manager's leaderboard id when one exists and a fixed fallback id
        // otherwise. Awake runs once, so the button listeners are not added twice.
        if(TG_MobileManager.instance!=null)
        {
            leaderboardID = TG_MobileManager.instance.androidLeaderBoardID;
        }
        else
        {
            leaderboardID = "leaderboardDistance";
        }
        //-------------------------------BUTTON LISTENERS-------------------------//
        backButton.onClick.AddListener(FadeOut);
        globalButton.onClick.AddListener(_AssignGlobalScore);
        friendButton.onClick.AddListener(_AssignFriendsScore);
    }

    private void OnEnable()
    {
        // Every enable starts with empty lists and no rows, so the first result of each opening
        // creates its rows through the instantiate branch of SpawnLeaderboardContent.
        leaderboardContents = new List<TG_LeaderboardItem>();
        globalLeaderboardData = new List<LeaderboarData>();
        friendsLeaderboardData = new List<LeaderboarData>();
    }

    private void OnDisable()
    {
        // Drops every handler so a score result arriving after the screen closes is not processed.
        UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;
    }

    private bool up =false;
    private bool down = false;
    private void Update()
    {
        // up lowers the panel's y and down raises it, and up wins when both are held. Example:
        // scrollSpeed 500 over a 0.02 s frame moves it 10 units.
        if(up)
        {
            Vector2 pos = contentPanel.anchoredPosition;
            pos.y -= scrollSpeed*Time.unscaledDeltaTime;
            contentPanel.anchoredPosition = pos;
        }
        else if(down)
        {
            Vector2 pos = contentPanel.anchoredPosition;
            pos.y += scrollSpeed*Time.unscaledDeltaTime;
            contentPanel.anchoredPosition = pos;
        }

        ListenToInput();
    }

    /** METHOD STARTS FROM HERE **/
    public void FadeOut()
    {
        // Restores the scale FadeIn saved, then starts the teardown.
        Time.timeScale = timescale;
        StartCoroutine(DoFadeOut());
    }

    /// <summary>
    /// Rows are destroyed and both data lists emptied. Two frames then pass before the object is
    /// deactivated, which also runs OnDisable and unsubscribes the handlers.
    /// </summary>
    IEnumerator DoFadeOut()
    {
        /** Clear all the data in list and deactive leaderboard content **/
        globalLeaderboardData.Clear();
        friendsLeaderboardData.Clear();

        if (leaderboardContents.Count > 0)
        {
            for (int i = 0; i < leaderboardContents.Count; i++)
                Destroy(leaderboardContents[i].gameObject);
            leaderboardContents.Clear();
        }

        yield return null;
        yield return null;
        base.gameObject.SetActive(false);
    }

    public void FadeIn()
    {
        // When not connected the board doesn't open now. "showLeaderBoard" is stored in
        // nextCommand and Connect is called instead.
        if (TG_MobileManager.instance.connected)
        {
            // Saves the current scale for FadeOut and freezes the game while the board is open.
            timescale = Time.timeScale;
            Time.timeScale = 0;
            
            base.gameObject.SetActive(true);
            _AssignGlobalScore();
        }
        else
        {
            TG_MobileManager.instance.nextCommand = "showLeaderBoard";
            TG_MobileManager.instance.Connect(false);
        }

    }

    /// <summary>
    /// Ascending by Rank. Example: ranks 3, 1, 2 sort to 1, 2, 3, and a negative rank sorts ahead
    /// of rank 1.
    /// </summary>
    private int SortFunction(UM_Score a, UM_Score b)
    {
        if (a.Rank < b.Rank)
            return -1;
        else if (a.Rank > b.Rank)
            return 1;
        else
            return 0;
    }

    private void _AssignGlobalScore()
    {
        // Clearing all four handlers first leaves only HandleMyScoreThenGlobal listening, even if
        // an earlier chain is still waiting for a reply.
        UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;

        UM_GameServiceManager.ActionScoresListLoaded += HandleMyScoreThenGlobal;

        LoadGlobalData();
        // Hides any error note left from an earlier failed load.
        notifText.gameObject.SetActive(false);
    }

    private void _AssignFriendsScore()
    {
        // Same reset as the global tab, leaving only HandleMyScoreThenFriend subscribed.
        UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;

        UM_GameServiceManager.ActionScoresListLoaded += HandleMyScoreThenFriend;

        LoadFriendsData();
        notifText.gameObject.SetActive(false);
    }

    private void HandleMyScoreThenGlobal(UM_LeaderboardResult res)
    {
        //------Unsubscribe the action and load the top score------//
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenGlobal;
        // Swaps itself for HandleGlobalData before requesting the top scores, so the next
        // ActionScoresListLoaded event reaches the second step.
        UM_GameServiceManager.ActionScoresListLoaded += HandleGlobalData;

        myUmScore = null;
        //------Get the player score------//
        myUmScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

        //------Get the scores and add the player score then sort it------//
        SA_Singleton<UM_GameServiceManager>.Instance.LoadTopScores(leaderboardID, maxPlayer, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
    }

    private void HandleMyScoreThenFriend(UM_LeaderboardResult res)
    {
        //------Unsubscribe the action and load the top score------//
        UM_GameServiceManager.ActionScoresListLoaded -= HandleMyScoreThenFriend;
        // Friends version of the first step: it hands the next event to HandleFriendsData and
        // requests the top FRIENDS scores.
        UM_GameServiceManager.ActionScoresListLoaded += HandleFriendsData;

        myUmScore = null;
        //------Get the player score------//
        myUmScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);

        //------Get the scores and add the player score then sort it------//
        SA_Singleton<UM_GameServiceManager>.Instance.LoadTopScores(leaderboardID, maxPlayer, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
    }

    /// <summary>
    /// Shows the global label, resets the rank text to "??" and shows the loading panel. It then
    /// requests player-centred scores with a count of 1, and the reply goes to whichever handler
    /// the caller subscribed.
    /// </summary>
    public void LoadGlobalData()
    {
        //------Set text to notify the user that the content is global------//
        globalText.gameObject.SetActive(true);
        friendText.gameObject.SetActive(false);

        //------Set initial player ranking------//
        myRankingText.text = "??";

        //------Show the loading text------//
        loadingPanelGO.SetActive(true);

        //------Get the scores and add the player score then sort it------//
        SA_Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores(leaderboardID, 1, UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

        //------Reset the leaderboard content------//
        ResetLeaderboardContent();
    }

    /// <summary>
    /// Friends counterpart of LoadGlobalData using the FRIENDS collection; existing rows are
    /// blanked and hidden while the reply is pending.
    /// </summary>
    public void LoadFriendsData()
    {
        //------Set text to notify the user that the content is friends------//
        globalText.gameObject.SetActive(false);
        friendText.gameObject.SetActive(true);

        //------Set initial player ranking and display ranking------//
        myRankingText.text = "??";

        //------Show the loading text------//
        loadingPanelGO.SetActive(true);

        //------Get the scores and add the player score then sort it------//
        SA_Singleton<UM_GameServiceManager>.Instance.LoadPlayerCenteredScores(leaderboardID, 1, UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);

        //------Reset the leaderboard content------//
        ResetLeaderboardContent();
    }

    private void RemoveMyData(List <UM_Score> umScore)
    {
        // Removes every entry whose player id equals the signed-in player's. Walking backwards
        // keeps RemoveAt from skipping the element after a removal. The callers then append
        // myUmScore so the player appears once.
        for (int i = umScore.Count-1; i >= 0; i--)
        {
            if (umScore[i].Player.PlayerId == TG_MobileManager.instance.playerID)
            {
                umScore.RemoveAt(i);
            }
        }   
    }

    private void HandleGlobalData(UM_LeaderboardResult res)
    {
        // Second step of the global chain. A result that is neither succeeded nor failed, and has
        // no error, is ignored and leaves the loading panel up.
        if (res.IsSucceeded)
        {
            //------Clear the list------//
            globalLeaderboardData.Clear();
            globalPhotoLoadedCounter = 0;

            //------Get the top score list------//
            List<UM_Score> umScore = new List<UM_Score>();
            // Example: top ranks 1, 2, 5 (me) and 7 become 1, 2, 7; after myUmScore (rank 5) is
            // added and the list sorted, they read 1, 2, 5, 7 again. With the player at rank 40
            // outside the top, the result is 1, 2, 5, 7, 40.
            umScore = res.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);

            globalTempList = new List<UM_Score>();

            //------Remove the player score and add it to one in that list------//
            RemoveMyData(umScore);
            umScore.Add(myUmScore);

            //------Sort the list based on rank------//
            umScore.Sort(SortFunction);

            //------Variable to declare whether my information is in the top list is------//
            //------If it's not in the list then will add the data to the last index------//
            bool hasMyData = false;
            int length = umScore.Count;
            // The photo target counts every row, including rows whose photo was already cached and
            // counted straight away.
            globalPhotoSize = length;

            //------Add the value from umScore to googleLeaderboardData and load the photo------//
            for (int i = 0; i < length; i++)
            {
                globalTempList.Add(umScore[i]);
                LeaderboarData tempData = new LeaderboarData();
                tempData.rank = umScore[i].Rank;
                tempData.name = umScore[i].Player.Name;
                tempData.score = umScore[i].LongScore;
                tempData.id = umScore[i].Player.PlayerId;
                tempData.isMe = false;
                tempData.index = i;

                // Marks the player's row and shows their rank; a negative rank is displayed as 0
                // with score 0.
                if (umScore[i].Player.PlayerId == TG_MobileManager.instance.playerID)
                {
                    myRankingText.text ="" + umScore[i].Rank;

                    if (umScore[i].Rank < 0)
                    {
                        myRankingText.text = "0";
                        tempData.score = 0;
                        tempData.rank = 0;
                    }

                    tempData.isMe = true;
                    hasMyData = true;
                }

                // For a missing photo, a callback builds the sprite, pushes it into row
                // tempData.index if that row exists, and clears all photo delegates once the
                // counter reaches the list size. tempData is declared inside the loop, so each
                // callback keeps its own row.
                if (umScore[i].Player.BigPhoto == null)
                {
                    umScore[i].Player.BigPhotoLoaded += (Texture2D tex) => 
                    {
                        tempData.playerSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                        if (tempData != null)
                        {
                            AsssignPicture(tempData);
                        }
                        globalPhotoLoadedCounter++;
                        if (globalPhotoLoadedCounter >= globalPhotoSize)
                        {
                            MakeListenersNull();
                        }
                    };
                    umScore[i].Player.LoadBigPhoto();
                }
                else
                {
                    // The photo is already cached, so the sprite is built now. AsssignPicture only
                    // finds a row if one exists from an earlier load; otherwise
                    // SpawnLeaderboardContent copies playerSprite when it builds rows.
                    tempData.playerSprite = Sprite.Create(umScore[i].Player.BigPhoto, new Rect(0, 0, umScore[i].Player.BigPhoto.width, umScore[i].Player.BigPhoto.height), Vector2.zero);
                    if (tempData != null)
                    {
                        AsssignPicture(tempData);
                    }
                    globalPhotoLoadedCounter++;
                }

                globalLeaderboardData.Add(tempData);
            }

            //------Check my data is not in the list but submitted on leaderboard to globalleaderboard if not------//
            if (!hasMyData)
            {
                // Runs when no entry matched the player's id. The player's current score is
                // appended as one extra last row with index equal to length.
                UM_Score rawScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.GLOBAL);
                LeaderboarData otherData = new LeaderboarData();
                otherData.rank = rawScore.Rank;
                otherData.name = rawScore.Player.Name;
                otherData.score = rawScore.LongScore;
                otherData.id = rawScore.Player.PlayerId;
                otherData.isMe = true;
                otherData.index = length;

                myRankingText.text = "" + rawScore.Rank;
                if (rawScore.Rank < 0)
                {
                    myRankingText.text = "0";
                    otherData.score = 0;
                    otherData.rank = 0;
                }
                globalLeaderboardData.Add(otherData);
            }
            loadingPanelGO.SetActive(false);
            // The handler removes itself before rows are built, which ends the chain.
            UM_GameServiceManager.ActionScoresListLoaded -= HandleGlobalData;

            SpawnLeaderboardContent(globalLeaderboardData.Count, globalLeaderboardData);
        }
        else if (res.Error != null)
        {
            // Both failure branches hide the loading panel and show notifText. The handler stays
            // subscribed until the next tab switch or OnDisable.
            loadingPanelGO.SetActive(false);
            notifText.gameObject.SetActive(true);
        }
        else if (res.IsFailed)
        {
            loadingPanelGO.SetActive(false);
            notifText.gameObject.SetActive(true);
        }
    }

    private void HandleFriendsData(UM_LeaderboardResult res)
    {
        // Mirror of HandleGlobalData for the FRIENDS collection, filling friendsLeaderboardData
        // and the friend photo counters.
        if (res.IsSucceeded)
        {
            //------Clear the list------//
            friendsLeaderboardData.Clear();
            friendPhotoLoadedCounter = 0;

            //------Get the top score list------//
            List<UM_Score> umScore = new List<UM_Score>();
            umScore = res.Leaderboard.GetScoresList(UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);

            friendsTempList = new List<UM_Score>();

            //------Remove the player score and add it to one in that list------//
            RemoveMyData(umScore);
            umScore.Add(myUmScore);

            //------Sort the list based on rank------//
            umScore.Sort(SortFunction);

            //------Variable to declare whether my information is in the top list is------//
            //------If it's not in the list then will add the data to the last index------//
            bool hasMyData = false;
            int length = umScore.Count;
            friendPhotoSize = length;
            //------Add the value from umScore to googleLeaderboardData and load the photo------//
            for (int i= 0; i < length; i++)
            {
                friendsTempList.Add(umScore[i]);
                LeaderboarData tempData = new LeaderboarData();
                tempData.rank = umScore[i].Rank;
                tempData.name = umScore[i].Player.Name;
                tempData.score = umScore[i].LongScore;
                tempData.id = umScore[i].Player.PlayerId;
                tempData.isMe = false;
                tempData.index = i;
                // The player's row is marked and ranked as in the global handler, including the
                // display of a negative rank as 0.
                if (umScore[i].Player.PlayerId == TG_MobileManager.instance.playerID)
                {
                    myRankingText.text = "" + umScore[i].Rank;
                    if (umScore[i].Rank < 0)
                    {
                        myRankingText.text = "0";
                        tempData.score = 0;
                        tempData.rank = 0;
                    }
                    tempData.isMe = true;
                    hasMyData = true;
                }

                if (umScore[i].Player.BigPhoto == null)
                {
                    // Same per-row callback as in the global list, counted against
                    // friendPhotoSize.
                    umScore[i].Player.BigPhotoLoaded += (Texture2D tex) =>
                    {
                        tempData.playerSprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), Vector2.zero);
                        if (tempData != null)
                        {
                            AsssignPicture(tempData);
                        }
                        friendPhotoLoadedCounter++;
                        if (friendPhotoLoadedCounter >= friendPhotoSize)
                        {
                            MakeListenersNull();
                        }
                    };
                    umScore[i].Player.LoadBigPhoto();
                }
                else
                {
                    tempData.playerSprite = Sprite.Create(umScore[i].Player.BigPhoto, new Rect(0, 0, umScore[i].Player.BigPhoto.width, umScore[i].Player.BigPhoto.height), Vector2.zero);
                    if (tempData != null)
                    {
                        AsssignPicture(tempData);
                    }
                    friendPhotoLoadedCounter++;
                }

                friendsLeaderboardData.Add(tempData);
            }

            //------Check my data is not in the list but submitted on leaderboard to friendsLeaderboard if not------//
            if (!hasMyData)
            {
                // The player's FRIENDS score is appended as a last row when no top entry matched
                // their id.
                UM_Score rawScore = res.Leaderboard.GetCurrentPlayerScore(UM_TimeSpan.ALL_TIME, UM_CollectionType.FRIENDS);
                LeaderboarData otherData = new LeaderboarData();
                otherData.rank = rawScore.Rank;
                otherData.name = rawScore.Player.Name;
                otherData.score = rawScore.LongScore;
                otherData.id = rawScore.Player.PlayerId;
                otherData.isMe = true;
                otherData.index = length;

                myRankingText.text = "" + rawScore.Rank;

                if (rawScore.Rank < 0)
                {
                    otherData.score = 0;
                    otherData.rank = 0; 
                    myRankingText.text = "0";
                }

                friendsLeaderboardData.Add(otherData);
            }

            loadingPanelGO.SetActive(false);
            // Unsubscribes before building rows, closing the friends chain.
            UM_GameServiceManager.ActionScoresListLoaded -= HandleFriendsData;

            SpawnLeaderboardContent(friendsLeaderboardData.Count, friendsLeaderboardData);
        }
        else if (res.Error != null)
        {
            loadingPanelGO.SetActive(false);
            notifText.gameObject.SetActive(true);
        }
        else if (res.IsFailed)
        {
            loadingPanelGO.SetActive(false);
            notifText.gameObject.SetActive(true);
        }
    }

    private void AsssignPicture(LeaderboarData item)
    {
        // Photos for rows that don't exist yet are dropped here; the sprite stays in the
        // LeaderboarData for SpawnLeaderboardContent to copy.
        if (leaderboardContents.Count > item.index)
        {
            leaderboardContents[item.index].playerImage.sprite = item.playerSprite;
        }
        else
            return;
    }

    private void MakeListenersNull()
    {
        // Resets delegates on every player in both temp lists, so finishing one tab's photos also
        // clears any callbacks still pending from the other tab.
        if (globalTempList != null)
        {
            for (int i = (globalTempList.Count-1) ; i >= 0; i--)
            {
                if (globalTempList[i].Player != null)
                {
                    globalTempList[i].Player.ResetDelegate();
                }
            }
        }

        if (friendsTempList != null)
        {
            for (int i = (friendsTempList.Count-1); i >= 0; i--)
            {
                if (friendsTempList[i].Player != null)
                {
                    friendsTempList[i].Player.ResetDelegate();
                }
            }
        }
    }

    //reset all the contents
    private void ResetLeaderboardContent()
    {
        // Rows are blanked to "?" and hidden rather than destroyed, so the next result can reuse
        // them.
        if (leaderboardContents.Count > 0)
        {
            for (int i = 0; i < leaderboardContents.Count; i++)
            {
                TG_LeaderboardItem item = leaderboardContents[i];
                item.rankText.text = "?";
                item.nameText.text = "?";
                item.scoreText.text = "?";
                item.playerImage.sprite = null;
                item.gameObject.SetActive(false);
            }
        }
    }

    //TAMPILKAN PLAYER
    private void SpawnLeaderboardContent(int playerSize, List<LeaderboarData> list)
    {
        //------Check the player size and the content, if same then only update the content------//
        if (leaderboardContents.Count == playerSize)
        {
            // Row count equals entry count, so every row is reused and rewritten in place.
            for (int i = 0; i < playerSize; i++)
            {
                //------Replace the content------//
                TG_LeaderboardItem item = leaderboardContents[i];
                item.gameObject.SetActive(true);
                item.rankText.text = "" + list[i].rank;
                item.nameText.text = "" + list[i].name;
                item.scoreText.text = "" + list[i].score;
                item.playerImage.sprite = list[i].playerSprite;

                // The player's own row is tinted red and all others white, which also resets rows
                // that were red in an earlier list.
                if (list[i].isMe)
                    item.ChangeColor(Color.red);
                else
                    item.ChangeColor(Color.white);
            }
        }
        //------Check if player is higher than the content then replace the rest and active all the content-----//
        else if (leaderboardContents.Count > playerSize)
        {
            // More rows than entries: the first playerSize rows are filled and the rest hidden.
            // Example: 5 rows and 3 entries shows rows 0–2 and hides 3–4.
            for (int i = 0; i < leaderboardContents.Count; i++)
            {
                TG_LeaderboardItem item = leaderboardContents[i];
                if (i < playerSize)
                {
                    item.rankText.text = "" + list[i].rank;
                    item.nameText.text = "" + list[i].name;
                    item.scoreText.text = "" + list[i].score;
                    item.playerImage.sprite = list[i].playerSprite;
                    item.gameObject.SetActive(true);

                    if (list[i].isMe)
                        item.ChangeColor(Color.red);
                    else
                        item.ChangeColor(Color.white);
                }
                else
                {
                    item.gameObject.SetActive(false);
                }
            }
        }
        //------If the player is lower than the content then update the rest------//
        else
        {
            // Fewer rows than entries: all rows are destroyed and playerSize new ones are
            // instantiated. Example: 3 rows and 5 entries rebuilds all 5.
            for (int i = 0; i < leaderboardContents.Count; i++)
                Destroy(leaderboardContents[i].gameObject);
            leaderboardContents.Clear();

            for (int i = 0; i < playerSize; i++)
            {
                GameObject go = Instantiate(contentPrefab);
                go.SetActive(true);
                RectTransform contentButton = go.GetComponent<RectTransform>();
                // Passing false keeps the prefab's local layout under contentPanel instead of its
                // world position; scale is then forced to 1.
                contentButton.SetParent(contentPanel, false);
                contentButton.localScale = Vector2.one;
                TG_LeaderboardItem item = go.GetComponent<TG_LeaderboardItem>();
                // Rows are appended in list order, so row i matches the index stored in entry i,
                // which AsssignPicture relies on.
                leaderboardContents.Add(item);
                item.rankText.text = "" + list[i].rank;
                item.nameText.text = "" + list[i].name;
                item.scoreText.text = "" + list[i].score;
                item.playerImage.sprite = list[i].playerSprite;

                if (list[i].isMe)
                    item.ChangeColor(Color.red);
                else
                    item.ChangeColor(Color.white);
            }
        }
    }

    //HANDLE INPUT USER
    void ListenToInput()
    {
        // Escape or F11 closes the board unless the settings screen is active over it.
        if (TG_StaticVars.instance == null) return;
        if (TG_StaticVars.instance.settingScreen.gameObject.activeInHierarchy) return;

        if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.F11))
            FadeOut();
    }
}
