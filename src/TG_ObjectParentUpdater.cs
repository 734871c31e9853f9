/*
 * Rebases its own x position back to 0 whenever it moves more than 1000 units from the origin. It
 * shifts every child by the removed amount, so children keep their world positions while local
 * coordinates stay small; Update performs only this rebasing.
 */
using UnityEngine;

public class TG_ObjectParentUpdater : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        ResetPosition();
    }

    protected virtual void UpdateObjects()
    {
        int childCount = this.transform.childCount;
        for (int i = childCount - 1; i >= 0; i--)
        {
            Transform child = this.transform.GetChild(i);
            Vector3 pos = child.position;
            pos = Camera.main.WorldToViewportPoint(pos);
            if (pos.x < -0.5f)
            {
            }
        }
    }

    protected void ResetPosition()
    {
        // For example, with the parent at x = 1200, it moves to 0 and each child's world x gains
        // 1200 back, exactly cancelling the parent's move.
        if (Mathf.Abs(this.transform.position.x) > 1000f)
        {
            Vector3 pos = this.transform.position;
            float xReduced = pos.x;
            pos.x = 0;
            this.transform.position = pos;

            int len = this.transform.childCount;
            for (int i = 0; i < len; i++)
            {
                Transform child = this.transform.GetChild(i);
                pos = child.position;
                pos.x += xReduced;
                child.position = pos;
            }
        }
    }
}
