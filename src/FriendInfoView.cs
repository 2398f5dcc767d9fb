/*
 * Holds Unity UI references for showing one friend's picture, names, tries and level.
 */
using UnityEngine;
using UnityEngine.UI;

public class FriendInfoView : MonoBehaviour
{
    public Image displayPic;
    public Text username;
    public Text name;
    public Text tries;
    public Text currentLevel;

    private string gsID;
}
