using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The modal alert: UIManager.alertDialog carries it; its close button is wired to GameManager.closeGO.
/// </summary>
public class AlertDialog : MonoBehaviour
{
    public Text msgTxt;

    public void SetText(string msg)
    {
        msgTxt.text = msg;
    }
}

/// <summary>
/// The game's info panel; RT1 has a history page in it too.
/// </summary>
public class InfoPanel : MonoBehaviour
{
    public GameObject infoPage;
    public GameObject historyPage;

    public void EnablePanel(bool on)
    {
        gameObject.SetActive(on);
    }

    public void OnInfoPressed()
    {
        EnablePanel(true);
        infoPage.SetActive(true);
        historyPage.SetActive(false);
    }

    public void OnHistoryPressed()
    {
        EnablePanel(true);
        infoPage.SetActive(false);
        historyPage.SetActive(true);
    }

    public void OnCloseInfoDialog()
    {
        EnablePanel(false);
    }
}

/// <summary>
/// The win popup of a power spin: the chips won and the multiplier.
/// </summary>
public class Windialog2X : MonoBehaviour
{
    public Text winTxt;
    public Text powerTxt;

    public void SetWinData(string winChips, int powerSpinValue)
    {
        winTxt.text = winChips;
        powerTxt.text = powerSpinValue + "X";
    }

    public void EnableDialog(bool on)
    {
        gameObject.SetActive(on);
    }
}

/// <summary>
/// The Spin-to-Win games' win popup: the same as Windialog2X.
/// </summary>
public class WindialogSTW : Windialog2X
{
}

/// <summary>
/// The status panel of the Spin-to-Win games: shown and hidden by the game.
/// </summary>
public class InstructionPanel : MonoBehaviour
{
}

/// <summary>
/// The round's timer image: its fill is the share of the round still left.
/// </summary>
public class Timer : MonoBehaviour
{
    public static Timer Instance;

    public Image timerImage;

    void Awake()
    {
        Instance = this;
    }

    public void updateImageTimer(int sec, int totalGameTime = 60)
    {
        timerImage.fillAmount = (float)sec / totalGameTime;
    }
}
