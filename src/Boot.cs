using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The first scene: signs in by device, then opens the lobby.
/// </summary>
public class Boot : MonoBehaviour
{
    void Start()
    {
        AccountData.LoginByDevice(() =>
        {
            LocalData.Load();
            SceneManager.LoadScene("Lobby");
        });
    }
}
