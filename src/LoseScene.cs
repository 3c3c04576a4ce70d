/*
 * Lose-screen button handlers: restart reloads the game scene, menu loads the main menu, and the
 * rest do nothing.
 */
using UnityEngine;

public class LoseScene : MonoBehaviour
{
    public void FacebookButton()
    {

    }

    public void TwitterButton()
    {

    }

    public void WatchVideoAds()
    {
        
    }

    public void RestartButton()
    {
        Application.LoadLevel("5.GameScene");
    }

    public void MenuButton()
    {
        Application.LoadLevel("1.MainMenu");
    }
}
