/*
 * Gives several SpriteRenderers the same y-based sorting order, without the extra offset, and then
 * removes this component.
 */
using UnityEngine;

public class SpriteParentToBeOrdered : SpriteToBeOrdered {
    public SpriteRenderer[] sr;
    public override void OrderMe() {
        int orderNum = Mathf.RoundToInt(1000 - transform.position.y * 100) + 10;
        for (int i = 0; i < sr.Length; i++) {
            sr[i].sortingOrder = orderNum;
        }
        Destroy(this);
    }
}
