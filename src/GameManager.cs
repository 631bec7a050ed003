/*
 * Handles closing: closeGameRequest closes triple chance through the header for any game type but
 * Game1, and exits in Game1. Exit logs out in every case. When the login screen is active, it also
 * clears the game, removes the GameController listener, closes the connection and quits.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using UnityEngine.UI;

public class GameManager : MonoBehaviour
{
	public GameObject AlertBox;
    public Text AlertMsg;
    public Sprite newSprite;

    public int[] chips = {2, 5, 10, 20, 30, 40, 50, 100};

    void Start()
    {
        AlertBox.SetActive(false);
    }

	public void Rebet()
	{

	}

	public void closeGameRequest()
	{
		if (UIManager.Instance.gameType != GameUtils.GameType.Game1) {
			UIManager.Instance.header.CloseTripleChance();
		} else {
			Exit ();
		}
	}

	public void closeGO(GameObject other)
	{
		other.SetActive (false);
	}

	public void Exit()
	{
		AlertBox.SetActive(false);
		if (UIManager.Instance.login.activeSelf)
		{
			Aptitude.SFSConnect.Instance.SendLogoutRequest();
			UIManager.Instance.ClearGame();
			// Needs an object named exactly "Main Camera" that carries a GameController.
			GameObject.Find("Main Camera").GetComponent<Aptitude.GameController>().RemoveListener();
			Aptitude.SFSConnect.Instance.OnApplicationQuit();
			Application.Quit();
		}
		else
		{
			Aptitude.SFSConnect.Instance.SendLogoutRequest();
		}
	}
}
