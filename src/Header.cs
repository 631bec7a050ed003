using UnityEngine;
using UnityEngine.UI;
using GameUtils;

/// <summary>
/// The bar above every game: its close button (wired to GameManager.closeGameRequest) and the
/// sound switch.
/// </summary>
public class Header : MonoBehaviour
{
    public Button closeBtn;

    public bool muteB { get; private set; }

    /// <summary>
    /// The close button is locked while betting is closed and the wheel turns.
    /// </summary>
    public void EnableCloseGameBtn(bool on)
    {
        closeBtn.interactable = on;
    }

    /// <summary>
    /// Closes the running game: stops and clears it, leaves its room and goes back to the login screen.
    /// </summary>
    public void CloseTripleChance()
    {
        GameCentre game = UIManager.Instance.currentGame;
        game.StopGame();
        game.ClearGame();
        Aptitude.SFSConnect.Instance.SendLeaveRoomRequest();
        UIManager.Instance.ShowLogin();
    }

    public void Mute()
    {
        muteB = !muteB;
        AudioManager.Instance.Mute(muteB);
    }
}
