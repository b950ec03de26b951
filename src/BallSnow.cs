/*
 * A ball that takes part in no emission, since CheckEmission is false and GetEmissionBalls is
 * empty; it ignores SetColor and scores only once activated.
 */
using UnityEngine;
using System.Collections.Generic;

public class BallSnow : Ball
{
    public override bool CheckEmission(Ball ball)
    {
        return false;
    }

    public override List<Ball> GetEmissionBalls()
    {
        return new List<Ball>();
    }

    public override int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score : 0;
    }

    public override void SetColor(BallColor color)
    {
    }
}
