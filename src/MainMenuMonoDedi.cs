/*
 * Startup for the dedicated server scene: Awake only initialises startup state and parses the
 * command line, with no windows, display setup or login.
 */
using System;
using UnityEngine;

public class MainMenuMonoDedi : MonoBehaviour
{
     private GameStartupHelper gameStartupHelper;

    protected void Awake()
    {
        this.gameStartupHelper = new GameStartupHelper();
        this.gameStartupHelper.Init();
        string[] args = System.Environment.GetCommandLineArgs();
        gameStartupHelper.ParseCommandLine(args);
    }
	
}
