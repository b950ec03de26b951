/*
 * A ball that activates and bangs when it is the emitted ball itself, and otherwise recolors each
 * other emitted ball from the flag layout set for its own color at that ball's position. Only
 * balls with a concrete color, neither AnyColor nor NOColor, are accepted for emission. SetColor
 * takes effect only while its color is still NOColor, and the ball scores only once activated.
 */
using UnityEngine;

public class BallEurope : Ball
{
    private int activationCount = 0;

    public CountryFlagConfigs flagColors;
    private BallColor effectColor;
    public float addActivationDelay = 0.005f;

    public override float ActivationDelay
    {
        get
        {
            // Each read increments the counter, so the delay grows per read: with the default
            // 0.005 the first read adds 0.005 and the third adds 0.015. ComboItem reads it once
            // for each child it creates.
            activationCount++;
            return base.ActivationDelay + addActivationDelay * activationCount;
        }
    }


    public override bool CheckEmission(Ball ball)
    {
        return ball.ballColor != BallColor.AnyColor && ball.ballColor != BallColor.NOColor;
    }

    public override GameObject destroyEffect
    {
        get { return (GameObject)Resources.Load("Effects/" + ballType.ToString() + "/Destroy/" + effectColor.ToString(), typeof(GameObject)); }
    }

    public override void ActivateEmissionBall(Ball ball)
    {
        if (ball == this)
        {
            ball.Activate();
        }
    }

    public override void PerformEmissionBall(Ball ball, int emissionNum, int comboNum)
    {
        if (ball == this)
        {
            Bang(emissionNum, comboNum);
            return;
        }

        // A NOColor result, from no matching flag or no rectangle containing the position, leaves
        // the other ball's color unchanged.
        var color = flagColors.GetBallColor(ballColor, ball.GoTransform.position);
        if(color != BallColor.NOColor) ball.SetColor(color);
    }

    public override int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score : 0;
    }

    public override void SetColor(BallColor color)
    {
        if (ballColor == BallColor.NOColor)
        {
            // Kept separately so destroyEffect loads the effect for the color assigned here.
            effectColor = color;
            base.SetColor(color);
        }
    }
}
