using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using GameUtils;

public enum InputType
{
    Mouse, Keyboard
}

/// <summary>
/// Knows the running game (gameType, and game, its GameCentre) and the screens around it: login,
/// loader, header, alert. The running game's state that other parts read goes through here.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager Instance;

    public GameType gameType;
    public InputType inputType;
    public MonoBehaviour game;
    public Header header;
    public GameObject alertDialog;
    public GameObject login;
    public GenericLoader loader;
    public Text balanceTxt;
    public Button passwordBtn;
    public ParticleSystem[] winPS;

    public GameCentre currentGame
    {
        get
        {
            return game as GameCentre;
        }
    }

    public Dictionary<string, int> seatBetDict
    {
        get
        {
            return currentGame.seatBetDict;
        }
    }

    public int tripleBetTabIndex
    {
        get
        {
            return currentGame.tripleBetTabIndex;
        }
        set
        {
            currentGame.tripleBetTabIndex = value;
        }
    }

    public GameObject totalPlayInfoUI
    {
        get
        {
            return game is TC1.GameModelTC tc ? tc.totalPlayInfoUI : ((DC1.GameDC)game).totalPlayInfoUI;
        }
    }

    public GameObject totalPlayInfoRUI
    {
        get
        {
            return game is TC1.GameModelTC tc ? tc.totalPlayInfoRUI : ((DC1.GameDC)game).totalPlayInfoRUI;
        }
    }

    public bool powerSpinMode
    {
        get
        {
            return currentGame.powerSpinMode;
        }
    }

    public int powerSpinValue
    {
        get
        {
            return currentGame.powerSpinValue;
        }
    }

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Shows the game's screen in place of the login screen and the loader.
    /// </summary>
    public void ShowGame()
    {
        login.SetActive(false);
        loader.gameObject.SetActive(false);
        game.gameObject.SetActive(true);
    }

    public void ShowLogin()
    {
        game.gameObject.SetActive(false);
        login.SetActive(true);
    }

    public void UpdatePlayerBalance(int balance)
    {
        balanceTxt.text = balance.ToString();
    }

    /// <summary>
    /// Plays the win particles of a won seat: kind 1 single, 2 double, 3 triple.
    /// </summary>
    public void PlayWinPS(Transform slot, int kind)
    {
        ParticleSystem ps = winPS[kind - 1];
        ps.transform.SetParent(slot);
        ps.transform.localPosition = Vector3.zero;
        ps.Play();
    }

    public void EnablePasswordButton(bool on)
    {
        passwordBtn.interactable = on;
    }

    public void ClearGame()
    {
        currentGame.ClearGame();
    }
}
