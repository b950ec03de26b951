/*
 * Runs one chain reaction of balls. NewCombo seeds it with one ball and recursively gathers every
 * ball emitted from it into ComboItems, each scheduled at its emitter's time plus the emitter's
 * activation delay. UpdateCombo then advances a combo clock and activates items whose time has
 * come, raising onComboItemActivated for each. The combo stays active while any item is not yet
 * activated, and Score and BonusCombo total over all items.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Combo
{
	/// <summary>
	/// Combo clock in seconds, reset by NewCombo and advanced by UpdateCombo after each activation
	/// pass.
	/// </summary>
	private float comboTime;
	public List<ComboItem> comboItems = new List<ComboItem>();
    public event System.Action<ComboItem> onComboItemActivated;

    public List<Ball> Balls
    {
        get
        {
            var list = new List<Ball>();
            foreach (var item in comboItems)
            {
                list.Add(item.ball);
            }
            return list;
        }
    }

    public List<Ball> ActivatedBalls
    {
        get
        {
            var list = new List<Ball>();
            foreach (var item in comboItems)
            {
                if (item.ball.isActivated)
                {
                    list.Add(item.ball);
                }
            }
            return list;
        }
    }

    public int Score
    {
        get
        {
            var value = 0;
            foreach (var item in comboItems)
            {
                value += item.score;
            }
            return value;
        }
    }

    public int BonusCombo
    {
        get
        {
            var value = 0;
            foreach (var item in comboItems)
            {
                if (item.bonusCombo) value++;
            }
            return value;
        }
    }

    public bool IsActive
    {
        get
        {
            foreach (var item in comboItems)
            {
                // An empty combo counts as inactive.
                if (!item.activated) return true;
            }
            return false;
        }
    }

    public void NewCombo(Ball ball)
    {
        // A combo still in progress cannot be replaced; the call is ignored.
        if (IsActive) return;

        comboItems = new List<ComboItem>();
        comboTime = 0;

        var newItems = new List<ComboItem>();
        newItems.Add(new ComboItem(ball, null));
        AddComboItems(newItems);
    }

    public void ActivateItem(ComboItem item)
    {
        item.Activate();
        if (this.onComboItemActivated != null) this.onComboItemActivated(item);
    }

    public void UpdateCombo(float gametime)
    {
        if(!IsActive)
        {
            return;
        }

        foreach(var item in comboItems)
        {
            // The time check runs before the clock advances, so the seed item at time 0 fires on
            // the first update.
            if(!item.activated && item.activationTime <= comboTime)
            {
                ActivateItem(item);
            }
        }

        comboTime += gametime;
    }

    private void AddComboItems(List<ComboItem> items)
    {
        var emissionItems = new List<ComboItem>();
        // Numbering continues from balls already activated: with two activated, a newly activated
        // item gets 3, while an item whose ball did not activate shares the current count.
        var newNum = ActivatedBalls.Count;

        foreach (var item in items)
        {
            // Items join comboItems as they are accepted, so a ball already in the combo, or
            // repeated in this batch, is skipped; this is what ends the recursion.
            if(Balls.Contains(item.ball)) continue;
            // The emitter decides whether the ball activates; the seed item is its own emitter.
            item.emitBall.ActivateEmissionBall(item.ball);

            if(item.ball.isActivated)
            {
                newNum++;
            }

            item.num = newNum;
            emissionItems.Add(item);
            comboItems.Add(item);
        }

        if (emissionItems.Count > 0)
        {
            var addedChildes = new List<ComboItem>();

            foreach (var item in emissionItems)
            {
                // Children are gathered only after the whole batch is added, so the next level
                // skips every ball of this one; recursion stops when no children appear.
                var needBalls = item.ball.GetEmissionBalls();
                foreach (var ball in needBalls)
                {
                    addedChildes.Add(new ComboItem(ball, item));
                }
            }

            if (addedChildes.Count > 0)
            {
                AddComboItems(addedChildes);
            }
        }
    }
}

/// <summary>
/// One scheduled ball in a combo, with its emitter, activation time, number among activated balls
/// and emission depth.
/// </summary>
[System.Serializable]
public class ComboItem
{
    public Ball ball;
    public float activationTime;
    public int num;
    public bool activated;
    public Ball emitBall;
    public bool bonusCombo = true;
    /// <summary>
    /// Emission depth: 1 for the seed, and the emitter's depth plus one for each child.
    /// </summary>
    private int emissionNum = 1;

    public ComboItem(Ball ball, ComboItem emitItem)
    {
        this.ball = ball;
        if(emitItem != null)
        {
            this.emitBall = emitItem.ball;
            // Reads the emitter's ActivationDelay, which for some balls grows on each read.
            this.activationTime = emitItem.activationTime + emitBall.ActivationDelay;
            this.emissionNum = emitItem.emissionNum + 1;
            // The bonus counts only if both the ball and its emitter allow it; the seed keeps
            // true.
            bonusCombo = ball.bonusForCombo & emitBall.bonusForCombo;
        }
        else
        {
            this.emitBall = this.ball;
        }
    }

    public int score
    {
        // Recomputed on each read from the ball's current state; Combo.Score sums this.
        get { return ball.GetScoreWithComboNum(num); }
    }

    public void Activate()
    {
        if(emitBall == null)
        {
            emitBall = ball;
        }
        emitBall.PerformEmissionBall(ball, emissionNum, num);
        activated = true;
    }
}
