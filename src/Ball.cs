using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A ball in the cup. A tapped ball activates and spreads the combo to the touching balls that
/// CheckEmission accepts; the special balls override the steps of that chain.
/// </summary>
public class Ball : MonoBehaviour
{
    public BallType ballType;
    public BallColor ballColor;
    public int score = 1;
    public bool touchable = true;
    public bool bonusForCombo = true;
    public SpriteRenderer spriteRenderer;
    public GameSpritesConfig config;
    public GameObject replaceEffect;
    public float emissionRadius = 0.6f;
    public float activationDelay = 0.1f;

    public bool isActivated { get; private set; }

    private Transform goTransform;
    public Transform GoTransform
    {
        get
        {
            if (goTransform == null)
            {
                goTransform = transform;
            }
            return goTransform;
        }
    }

    public virtual float ActivationDelay
    {
        get { return activationDelay; }
    }

    public virtual GameObject destroyEffect
    {
        get { return (GameObject)Resources.Load("Effects/" + ballType.ToString() + "/Destroy/" + ballColor.ToString(), typeof(GameObject)); }
    }

    public virtual void Activate()
    {
        isActivated = true;
    }

    public virtual bool CheckEmission(Ball ball)
    {
        return ball.ballColor == ballColor;
    }

    /// <summary>
    /// The balls within emissionRadius of this one, itself left out, that CheckEmission accepts.
    /// A ball that the combo has not activated hands it on to nobody.
    /// </summary>
    public virtual List<Ball> GetEmissionBalls()
    {
        var list = new List<Ball>();
        if (!isActivated) return list;
        var position = GoTransform.position;
        foreach (var collider in Physics2D.OverlapCircleAll(new Vector2(position.x, position.y), emissionRadius))
        {
            var ball = collider.GetComponent<Ball>();
            if (ball != null && ball != this && CheckEmission(ball))
            {
                list.Add(ball);
            }
        }
        return list;
    }

    public virtual void ActivateEmissionBall(Ball ball)
    {
        ball.Activate();
    }

    public virtual void PerformEmissionBall(Ball ball, int emissionNum, int comboNum)
    {
        ball.Bang(emissionNum, comboNum);
    }

    protected virtual void Bang(int emissionNum, int comboNum)
    {
        spriteRenderer.enabled = false;
        ShowDestroyEffect(emissionNum, GetScoreWithComboNum(comboNum));
    }

    protected void ShowDestroyEffect(int emissionNum, int score)
    {
        var effect = destroyEffect;
        if (effect == null) return;

        var go = Instantiate(effect, GoTransform.position, Quaternion.identity);
        var labels = go.GetComponentsInChildren<ScoreCountLabel>();
        if (labels.Length > 0)
        {
            labels[0].SetScore(score);
        }
    }

    /// <summary>
    /// The n-th activated ball of a combo counts n times its score.
    /// </summary>
    public virtual int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score * comboNum : 0;
    }

    /// <summary>
    /// Keeps the current sprite where config has none for the colour.
    /// </summary>
    public virtual void SetColor(BallColor color)
    {
        ballColor = color;
        var sprite = config != null ? config.GetSpriteByColor(color) : null;
        if (sprite != null)
        {
            spriteRenderer.sprite = sprite;
        }
    }

    public virtual void PerformGameChanges(Game game)
    {
    }

    public virtual void PerformGameChangesOnComboStart(Game game)
    {
    }

    public virtual void PerformGameChangesOnComboFinish(Game game)
    {
    }

    public void Remove()
    {
        Destroy(gameObject);
    }
}
