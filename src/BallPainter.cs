/*
 * A ball that activates and bangs when it is the emitted ball itself, and otherwise paints each
 * other emitted ball with its own color. Only balls with a concrete color are accepted for
 * emission, it scores only when activated, and setting its color also swaps its sprite from the
 * config.
 */
using UnityEngine;

public class BallPainter : Ball {

    public override bool CheckEmission(Ball ball)
    {
        return ball.ballColor != BallColor.AnyColor && ball.ballColor != BallColor.NOColor;
    }

    public override void ActivateEmissionBall(Ball ball)
    {
        if(ball == this)
        {
            ball.Activate();
        }
    }

    public override void PerformEmissionBall(Ball ball, int emissionNum, int comboNum)
    {
        if(ball == this)
        {
            Bang(emissionNum, comboNum);
        }
        else
        {
            ball.SetColor(ballColor);
        }
    }

    public override int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score : 0;
    }

    public override void SetColor(BallColor color)
    {
        ballColor = color;
        spriteRenderer.sprite = config.GetSpriteByColor(ballColor);
    }
}
