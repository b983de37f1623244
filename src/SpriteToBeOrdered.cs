/*
 * Sorts lower sprites in front: y = 2 gives 1000 - 200 + 10 = 810, plus extra. The component then
 * removes itself.
 */
using UnityEngine;

public class SpriteToBeOrdered : MonoBehaviour {
    public int extra;
    public virtual void OrderMe() {
        GetComponent<SpriteRenderer>().sortingOrder = Mathf.RoundToInt(1000 - transform.position.y * 100) + 10 + extra;
        Destroy(this);
    }
}
