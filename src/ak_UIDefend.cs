/*
 * On Start, finds the object tagged Player and makes a click on this widget call its move
 * controller's Defend, but only while the game is playing. If no player is found, no click handler
 * is attached.
 */
using UnityEngine;

public class ak_UIDefend : MonoBehaviour
{
    ak_Player player;
    ak_PlayerMoveController playerMoveComtroller;
    // Use this for initialization
    void Start()
    {
        GameObject playerObj = GameObject.FindGameObjectWithTag("Player");
        if (playerObj != null)
        {
            player = playerObj.GetComponent<ak_Player>();
            playerMoveComtroller = playerObj.GetComponent<ak_PlayerMoveController>();

            GetComponent<NGUIClick>().onClick += (sender, obj) =>
            {
                if (!ak_InGameManager.Instance.IsPlaying())
                {
                    return;
                }
                playerMoveComtroller.Defend();
            };
        }
    }
}
