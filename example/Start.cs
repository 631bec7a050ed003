using System;
using UnityEngine;
using GameUtils;

/// <summary>
/// Unity's part of the start: builds the scene of one game, activates it and connects, so that
/// the project's own code joins the room and runs the game.
/// </summary>
public static class Start
{
    public static void Game(string room)
    {
        GameType type;
        Func<GameObject, MonoBehaviour> build;
        switch (room)
        {
            case "STW2":
                type = GameType.GameS2W2;
                build = SceneSTW2.Build;
                break;
            case "JJ3":
                type = GameType.GameJJ3;
                build = SceneJJ3.Build;
                break;
            default:
                throw new ArgumentException("unknown game " + room);
        }
        Scene.Common(type, room);
        Scene.UI.game = build(Scene.Canvas);
        Scene.Root.SetActive(true);
        Aptitude.SFSConnect.Instance.Connect();
    }
}
