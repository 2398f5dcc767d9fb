/*
 * A UI component that stores an avatar id and shows the given sprite on its Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AvatarObject : MonoBehaviour
{
    public string avatarId;
    public Image imgAvatar;

    public void Init(string avatarId, Sprite avatarSprite)
    {
        this.avatarId = avatarId;
        imgAvatar.sprite = avatarSprite;
    }
}
