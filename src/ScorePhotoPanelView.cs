/*
 * Opens or closes a panel through the animator's "isOpen" bool and remembers the last requested
 * state, so ChangeState can flip it. The flag starts false, so the first ChangeState opens the
 * panel.
 */
using UnityEngine;

public class ScorePhotoPanelView : MonoBehaviour
{
    public Animator animationController;
    private bool isShown;

    public void ChangeState() {
        Show (!this.isShown);
    }

    public void Show(bool flag) {
        animationController.SetBool ("isOpen", flag);
        this.isShown = flag;
    }
}
