/*
 * Holds the balls in the cup and spawns new ones. AddBall only queues a prefab and color; a
 * coroutine started in Start dequeues one entry per spawnInterval and spawns it near the spawn
 * point with a fade-in. SpawnBall parents a ball under the cup and adds it to balls, and
 * RemoveBall takes it out of the list before calling its Remove. ReplaceBall and ReplaceRandomBall
 * swap a ball for a new one at the same position.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CupController : MonoBehaviour {

    /// <summary>
    /// Optional; when unassigned, GoTransform falls back to this component's transform on first
    /// use.
    /// </summary>
    public Transform goTransform;
    public Vector3 spawnPoint;
    public float spawnInterval = 0.05f;

    public List<Ball> balls = new List<Ball>();
    private Queue<BallsQueueElement> ballsQueue = new Queue<BallsQueueElement>();

    public Transform GoTransform
    {
        get
        {
            if(goTransform == null)
            {
                goTransform = transform;
            }
            return goTransform;
        }
    }

    public int BallsCount
    {
        // Includes queued balls, so Game's top-up does not add more for balls that have not
        // spawned yet.
        get { return balls.Count + ballsQueue.Count; }
    }

    public List<Ball> BonusBalls
    {
        get
        {
            var list = new List<Ball>();
            foreach (var ball in balls)
            {
                // These are the balls Game picks from when firing finish bonuses.
                if (ball.ballType == BallType.Brush || ball.ballType == BallType.Rainbow || ball.ballType == BallType.MegaLike)
                {
                    list.Add(ball);
                }
            }
            return list;
        }
    }

    private List<Ball> ReplacingBalls
    {
        get
        {
            var list = new List<Ball>();
            foreach (var ball in balls)
            {
                // Only Default and Dislike balls are candidates for replacement.
                if (ball.ballType == BallType.Default || ball.ballType == BallType.Dislike)
                {
                    list.Add(ball);
                }
            }
            return list;
        }
    }

    private Vector3 RandomPosition
    {
        // Adds a horizontal offset between -2 and 2 units to the cup position plus spawnPoint.
        get { return GoTransform.position + spawnPoint + Vector3.right * Random.Range(-2f, 2f); }
    }

    private void Start()
    {
        StartCoroutine("NextBall");
    }

    private IEnumerator NextBall()
    {
        while (true)
        {
            // The wait comes before the check, so even the first queued ball appears only after
            // spawnInterval; with the default 0.05 a queue of 20 takes about one second.
            yield return new WaitForSeconds(spawnInterval);
            if (ballsQueue.Count > 0)
            {
                var queueElement = ballsQueue.Dequeue();
                var ball = SpawnBall(queueElement.prefab, RandomPosition, true);
                // Each ball type's own SetColor decides the result, so types that ignore it keep
                // their look.
                ball.SetColor(queueElement.color);
            }
        }
    }

    public void AddBall(Ball prefab, BallColor color)
    {   
        var queueElement = new BallsQueueElement { prefab = prefab, color = color };
        ballsQueue.Enqueue(queueElement); 
    }

    public void ReplaceBall(Ball ball, Ball ballPrefab)
    {
        var position = ball.GoTransform.position;
        // The position is read before removal, and the old ball leaves the list before the new one
        // joins it.
        RemoveBall(ball);

        var newBall = SpawnBall(ballPrefab, position);
        var replaceEffect = newBall.replaceEffect;
        if (replaceEffect != null)
        {
            var go = Instantiate(replaceEffect, newBall.GoTransform.position, Quaternion.identity);
            go.transform.parent = newBall.GoTransform;
        }
    }

    public void ReplaceRandomBall(Ball ballPrefab)
    {
        var replacingBalls = ReplacingBalls;
        // With no Default or Dislike ball nothing happens, while Game's step-bonus loop still
        // spends a step.
        if (replacingBalls.Count > 0)
        {
            var index = UnityEngine.Random.Range(0, replacingBalls.Count);
            var ball = replacingBalls[index];
            var position = ball.GoTransform.position;
            RemoveBall(ball);

            var newBall = SpawnBall(ballPrefab, position);
            var replaceEffect = newBall.replaceEffect;
            if (replaceEffect != null)
            {
                var go = Instantiate(replaceEffect, newBall.GoTransform.position, Quaternion.identity);
                go.transform.parent = newBall.GoTransform;
            }
        }
    }

    public Ball SpawnBall(Ball prefab, Vector3 position, bool showSpawnEffect = false)
    {
        var ball = Instantiate(prefab, position, Quaternion.identity);
        ball.GoTransform.parent = GoTransform;
        if(showSpawnEffect)
        {
            // Only queued and reward spawns fade in; replacements appear at once.
            ball.gameObject.AddComponent<ScaleFadeIn>();
        }
        balls.Add(ball);
        return ball;
    }

    public void RemoveBalls(List<Ball> balls)
    {
        // The parameter shadows the balls field; Game passes a separate list from
        // Combo.ActivatedBalls, so removal does not alter the list being walked.
        foreach (var ball in balls)
        {
            RemoveBall(ball);
        }
    }

    public void RemoveBall(Ball ball)
    {
        balls.Remove(ball);
        ball.Remove();
    }

    private struct BallsQueueElement
    {
        public Ball prefab;
        public BallColor color;
    }
}
