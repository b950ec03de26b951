/*
 * Turns a mouse press or tap into a ball touch event. Each frame it checks for a press, finds the
 * Ball nearest the pointer within touchRadius, and raises onBallTouched if that ball is touchable.
 */
using UnityEngine;
using System;

public class InputController : MonoBehaviour {

    public float touchRadius = 0.4f;

    public event Action<Ball> onBallTouched;

    void Update () {
        CheckInput();
    }

    void CheckInput() {
        if (Input.GetMouseButtonDown(0))
        {
            Ray mouseRay = Camera.main.ScreenPointToRay(Input.mousePosition);

            // Only the ray origin's x and y are used, to match the 2D physics query below.
            Vector2 mousePos = new Vector2(mouseRay.origin.x, mouseRay.origin.y);

            Collider2D[] colliders = Physics2D.OverlapCircleAll(mousePos, touchRadius);
            Ball clickedBall = null;
            // Holds the smallest squared distance found so far. Squared distance ranks balls the
            // same way as distance without needing a square root.
            float maxDst = float.MaxValue;
            for (int i = 0; i < colliders.Length; i++)
            {
                Ball ball = colliders[i].GetComponent<Ball>();
                if (ball != null)
                {
                    // This distance includes z, because both the ball position and the ray origin
                    // are 3D.
                    float dst = (ball.transform.position - mouseRay.origin).sqrMagnitude;
                    if (dst < maxDst) {
                        maxDst = dst;
                        clickedBall = ball;
                    }
                }
            }

            // If the nearest ball is not touchable, the touch is dropped even when a touchable
            // ball is also in range.
            if (clickedBall != null && clickedBall.touchable && onBallTouched != null) {
                onBallTouched(clickedBall);
            }
        }
    }
}
