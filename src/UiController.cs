/*
 * The level's score display: how many districts each party has won out of the level's total.
 * The player's party is red in the game's counting, so the player's score is the red one. The
 * side whose count went up gets its animator triggered.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiController : MonoBehaviour
{

    public static UiController instance;
    public Text playerScoreText;
    public Text enemyScoreText;
    public Animator playerScoreAnim;
    public Animator enemyScoreAnim;
    private int total;

    void Awake()
    {
        instance = this;
    }

    public void SetupUI(int districts, int districtSize)
    {
        total = districts;
        UpdateScore(0, 0, false, false);
    }

    public void UpdateScore(int blues, int reds, bool redUp, bool blueUp)
    {
        playerScoreText.text = reds + "/" + total;
        enemyScoreText.text = blues + "/" + total;

        if (redUp)
        {
            playerScoreAnim.SetTrigger("Up");
        }
        if (blueUp)
        {
            enemyScoreAnim.SetTrigger("Up");
        }
    }
}
