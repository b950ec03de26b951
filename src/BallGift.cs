/*
 * A ball that needs several activations to be destroyed: each Activate call advances to the next
 * sprite in destroyStates, and the base activation runs only once the count reaches the array
 * length. Until then Bang shows a state-change effect and swaps sprites; once activated it hides
 * itself and shows the destroy effect. It emits nothing, ignores SetColor and scores only when
 * activated.
 */
using UnityEngine;

public class BallGift : Ball
{
    public SpriteRenderer[] destroyStates;
    private int currentState;

    public override void Activate()
    {
        // With three states, the first and second calls only advance, and the third reaches 3 and
        // activates.
        currentState++;
        if (currentState >= destroyStates.Length)
        {
            base.Activate();
        }
    }

    public override bool CheckEmission(Ball ball)
    {
        return false;
    }

    protected override void Bang(int emissionNum, int comboNum)
    {
        if (isActivated)
        {
            spriteRenderer.enabled = false;
            ShowDestroyEffect(emissionNum, GetScoreWithComboNum(comboNum));
        }
        else
        {
            ChangeState();
        }
    }

    private void ChangeState()
    {
        var effect = (GameObject)Resources.Load("Effects/Gift/ChangeState", typeof(GameObject));
        var go = Instantiate(effect, GoTransform.position, Quaternion.identity);
        go.transform.parent = GoTransform;
        // The old renderer is hidden before switching to the one for the new state, so only one
        // sprite is visible.
        spriteRenderer.enabled = false;
        spriteRenderer = destroyStates[currentState];
        spriteRenderer.enabled = true;
    }

    public override int GetScoreWithComboNum(int comboNum)
    {
        return isActivated ? score : 0;
    }

    public override void SetColor(BallColor color)
    {
    }
}
