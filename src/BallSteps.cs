/*
 * A ball that adds bonusSteps to the game's steps when its game changes run, and uses the Default
 * type's destroy effect for its color.
 */
using UnityEngine;

public class BallSteps : Ball
{
    public int bonusSteps = 3;

    public override void PerformGameChanges(Game game)
    {
        game.Progress.AddSteps(bonusSteps);
    }

    public override GameObject destroyEffect
    {
        get { return (GameObject)Resources.Load("Effects/" + BallType.Default.ToString() + "/Destroy/" + ballColor.ToString(), typeof(GameObject)); }
    }
}
