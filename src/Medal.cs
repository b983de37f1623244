/*
 * PlayAnim stores a callback and starts the GotStar animation. FinishAnimation runs the stored
 * callback and does nothing when none is set. The other methods forward to the label, the sibling
 * order and ScoreController.
 */
using UnityEngine;
using UnityEngine.UI;

public class Medal : MonoBehaviour
{
    public Text text;

    public System.Action onFinishedAnimation;

    public void FinishAnimation() {
        print("finished anim?");
        onFinishedAnimation?.Invoke();
    }

    public void PlayAnim(System.Action onFinished) {
        onFinishedAnimation = onFinished;
        GetComponent<Animator>().SetBool("GotStar", true);
    }

    public void PlaySound() {
        ScoreController.instance.PlaySound();
    }

    public void SetText(string s) {
        text.text = s;
    }

    public void GetOnTop() {
        transform.SetAsLastSibling();
    }
}
