/*
 * Keeps one shared active avatar, chosen by index from the game controller's avatar list, and puts
 * its texture on the player's hands material when switching.
 */
using UnityEngine;

public class VRMT_Avatar : MonoBehaviour {

    [SerializeField] GameObject model;
    [SerializeField] Texture texture;

    static VRMT_Avatar activeAvatar;
    
    public static VRMT_Avatar ActiveAvatar {
        get { return activeAvatar; }
    }

    public static VRMT_Avatar[] avatars;

    public static void SetAvatar(int switchToAvatarIdx = 0) {
        // The list is fetched on the first call and reused after that.
        if (avatars == null) { avatars = VRMT_GameController.me.avatars; }
        // An out-of-range index logs an error and leaves the current avatar in place.
        if (switchToAvatarIdx < 0 || switchToAvatarIdx >= avatars.Length) {
            Debug.LogError(string.Format("Avatar index out of bounds. switchToAvatarIdx: {0}, # avatars: {1}", switchToAvatarIdx, avatars.Length));
            return;
        }

        VRMT_Avatar switchToAvatar = avatars[switchToAvatarIdx];

        // Picking the avatar that is already active does nothing.
        if (switchToAvatar == activeAvatar) { return; }
        VRMT_Player.me.handsMaterial.mainTexture = switchToAvatar.texture;

        activeAvatar = switchToAvatar;
    }
}
