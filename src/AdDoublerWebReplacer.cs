/*
 * Holds references to a GameObject and a Text set in the inspector; its Start does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class AdDoublerWebReplacer : MonoBehaviour
{

    public GameObject disableThis;
    public Text text;

    void Start()
    {
    }

}
