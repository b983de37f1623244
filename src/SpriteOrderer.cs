/*
 * Sets the draw order once for every SpriteToBeOrdered in the scene, then destroys its own
 * GameObject, so each loaded copy orders sprites only once.
 */
using UnityEngine;

public class SpriteOrderer : MonoBehaviour {
    public static SpriteOrderer instance;
	// Use this for initialization
	void Awake () {
        instance = this;
	}

    public void OrderSprites() {
        SpriteToBeOrdered[] spritesToBeOrdered = FindObjectsOfType<SpriteToBeOrdered>();
        for (int i = 0; i < spritesToBeOrdered.Length; i++) {
            spritesToBeOrdered[i].OrderMe();
        }
        Destroy(this.gameObject);
    }
}
