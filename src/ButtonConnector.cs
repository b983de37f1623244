/*
 * Passes the inspector's grid width, height, ratio and element size to GameController.StartGame,
 * and forwards ending a game to GameController.EndGame.
 */
using UnityEngine;

public class ButtonConnector : MonoBehaviour {


    public int w;
    public int h;
    public float ratio;
    public int elSize; 

    public void StartGame()
    {
        GameController.instance.StartGame(w, h, ratio, elSize);
    }

    public void EndGame()
    {
        GameController.instance.EndGame();
    }

}
