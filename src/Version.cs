/*
 * Rewrites a Text every frame with the account UID, the localized version string and the name of
 * the current server, once the account record is ready.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class Version : MonoBehaviour
{
    Text txtVersion;
    // Use this for initialization
    void Start()
    {
        txtVersion = GetComponent<Text>();
    }


    // Update is called once per frame
    void Update()
    {
        // The text is rebuilt from scratch each frame, so the UID prefix and server suffix never
        // pile up.
        Render();

    }


    void Render()
    {
        if (SingletonRecordData<AccountRecord>.Ready)
        {
            string version = AppInfo.VersionString;
            txtVersion.text = Helper.Text("LOBBY/version").Replace("{VERSION}", version);
            // The server name is the first ServerMap key whose URL equals the current base URL. If
            // none match, no name is added.
            foreach(string name in AppInfo.ServerMap.Keys)
            {
                if(AppInfo.ServerMap[name].Equals(AppInfo.HttpServerBaseUrl))
                {
                    txtVersion.text += " | " + name;
                    break;
                }
            }
            txtVersion.text = "UID: " + SingletonRecordData<AccountRecord>.ID + " | " + txtVersion.text;
        }
    }
}
