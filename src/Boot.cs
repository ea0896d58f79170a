/*
 * On start, logs in by device; on success, loads local data and then the Lobby scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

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
