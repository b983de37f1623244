/*
 * On Escape, which is also the Android back button, quits from the main menu and otherwise returns
 * to it through MenuButtonManager.
 */
using UnityEngine;

public class BackButtonController : MonoBehaviour
{

    public MenuButtonManager mbm;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (mbm.aMenu == MenuButtonManager.ActiveMenu.main)
            {
                Application.Quit();
            }
            else
            {
                mbm.backToMain();
            }
        }
    }
}
