/*
 * Static access point that creates the Player and loads GameExperience from PlayerPrefs on first
 * use, then returns the same cached instances.
 */
using UnityEngine;

public class User
{
    private static Player player;
    private static GameExperience gameExperience;

    /// <summary>
    /// Constructing User adds nothing; all state sits in static fields.
    /// </summary>
    public User()
    {
    }

    public static Player Player
    {
        get
        {
            if (player == null)
            {
                player = new Player();
            }
            return player;
        }
    }

    public static GameExperience GameExperience
    {
        get
        {
            if (gameExperience == null)
            {
                gameExperience = GameExperience.LoadFromPrefs();
            }
            return gameExperience;
        }
    }
}
