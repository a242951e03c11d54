/*
 * Button handlers that reload the scene at build index 1 or quit the application.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ButtonMana : MonoBehaviour
{
    public void Playagain()
    {
        SceneManager.LoadScene(1);
    }
    public void ExitFromGame()
    {
        Application.Quit();
    }
}
