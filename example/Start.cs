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
            case "RT1":
                type = GameType.RT1;
                build = SceneRT1.Build;
                break;
            case "STW2":
                type = GameType.GameS2W2;
                build = SceneSTW2.Build;
                break;
            case "STW1":
                type = GameType.GameS2W;
                build = SceneSTW1.Build;
                break;
            case "FC1":
                type = GameType.Game52C;
                build = SceneFC1.Build;
                break;
            case "DC1":
                type = GameType.DOUBLE_CHANCE;
                build = SceneDC1.Build;
                break;
            case "TC1":
            case "TC2":
                type = room == "TC1" ? GameType.TC1 : GameType.TC2;
                build = SceneTC1.Build;
                break;
            case "JJ1":
                type = GameType.GameJJ1;
                build = SceneJJ1.Build;
                break;
            case "JJ2":
                type = GameType.GameJJ2;
                build = SceneJJ1.Build;
                break;
            case "SC1":
                type = GameType.Game16C;
                build = SceneSC1.Build;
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
        // The loader hides once the room is joined and the game has its init data; then one
        // more frame, so that what Init created has started before the first command.
        while (Scene.UI.loader.gameObject.activeSelf)
        {
            Host.Frame(1f / 30);
        }
        Host.Frame(1f / 30);
    }
}
