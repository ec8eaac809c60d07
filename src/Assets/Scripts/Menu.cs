/*
 * Drives the main menu: three panels, of which the panel methods leave exactly one active, plus
 * buttons that load level scenes by name or quit.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

#region Serialize
#endregion
public class Menu : MonoBehaviour
{
    #region Fields
    [SerializeField] private GameObject m_mainMenu;
    [SerializeField] private GameObject m_levelSelect;
    [SerializeField] private GameObject m_credits;
    #endregion


    #region UnityCallbacks
    public void StartGame()
    {
        // Level one is reached only through this method; there is no separate Level1 handler here.
        SceneManager.LoadScene("Level1Scene");
    }

    public void LevelSelect()
    {
        m_mainMenu.SetActive(false);
        m_levelSelect.SetActive(true);
        m_credits.SetActive(false);
    }
    public void Credits()
    {
        m_mainMenu.SetActive(false);
        m_levelSelect.SetActive(false);
        m_credits.SetActive(true);
    }
    public void MainMenu()
    {
        m_mainMenu.SetActive(true);
        m_levelSelect.SetActive(false);
        m_credits.SetActive(false);
    }
    public void Level2()
    {
        SceneManager.LoadScene("Level2Scene");
    }
    public void Level3()
    {
        SceneManager.LoadScene("Level3Scene");
    }
    public void Level4()
    {
        SceneManager.LoadScene("Level4Scene");
    }

    public void ExitGame()
    {
        // Application.Quit has no effect when running inside the Unity Editor.
        Application.Quit();
    }


    #endregion

    #region Methods

    #endregion
}
