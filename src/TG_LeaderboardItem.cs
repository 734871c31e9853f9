/*
 * One leaderboard row made of rank, name, score and photo; ChangeColor tints every listed image
 * with the same color.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class TG_LeaderboardItem : MonoBehaviour

{
    public List<Image> images;
    public Text rankText;
    public Text nameText;
    public Text scoreText;
    public Image playerImage;
    public void ChangeColor(Color color)
    {
        int i = 0, j = images.Count;
        for(i = 0;i<j;i++)
        {
            images[i].color = color;
        }
        
    }

}
