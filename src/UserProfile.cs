/*
 * Opens a profile popup for one user id, which can be the signed-in account or another user. Show
 * creates the prefab only while no popup exists, and then calls Render. Render uses the account
 * record, a cached record, or a fetch whose callback runs Render again. RenderSelf or RenderOther
 * sets which buttons are visible, and both finish in RenderCommon, which fills the panel from the
 * chosen record. Close pops the layer and destroys the popup; a failed fetch goes through OnError,
 * which also closes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;
using MyExtension;

[RequireComponent(typeof(Canvas))]
public class UserProfile : MonoBehaviour {
    public Button btnUpdateProfile;
    public Button btnTransfer;
    public Button btnMessage;
    public Button btnClose;
    public InputField inputTagline;
    /// <summary>
    /// Guards against a second popup. After the object is destroyed, Unity's overloaded equality
    /// makes this compare equal to null, so Show can open a new popup later.
    /// </summary>
    static UserProfile Instance;

    LitJson.JsonData data;

    /// <summary>
    /// The record being displayed. Render sets it before any Render* method reads it.
    /// </summary>
    Record record;

    public static void Show()
    {
        // With no argument, the popup shows the signed-in account's own profile.
        Show(SingletonRecordData<AccountRecord>.ID);
    }

    public static void Show(int uid)
    {
        Show(uid.ToString());
    }

    public static void Show(string uid)
    {
        Debug.Log("show: " + uid);
        if (Instance == null)
        {
            GameObject obj = BundleLoader.Instance.InstantiatePrefab("Widgets", "UserProfile");
            // Instance is only assigned after instantiation returns, so Awake in the new object
            // still sees it as null and does its setup.
            Instance = obj.GetComponent<UserProfile>();
            Instance.Render(uid.ToInteger());
        }
    }

    void Awake() {
        // Only the first popup registers with LayerSorter and wires its handlers; a duplicate
        // destroys itself.
        if (Instance == null)
        {
            LayerSorter.Push(this);
            SetupHandlers();
        }
        else
        {
            Destroy(gameObject);
        }
    }

    void SetupHandlers() {
        btnUpdateProfile.onClick.AddListener(() => {
            Close();
            UserProfileEditor.Show();
        });
    }

    void Close()
    {
        LayerSorter.Pop(gameObject);
        Destroy(gameObject);
    }

    void Render(int uid)
    {
        
        // The own account is matched by id and uses the singleton record without a lookup.
        if (uid.Equals(SingletonRecordData<AccountRecord>.ID))
        {
            record = SingletonRecordData<AccountRecord>.record;
            RenderSelf();
        }
        else
        {
            record = UserRecordManager.Find(uid);
            if (record != null)
            {
                RenderOther();
            }
            else
            {
                // On a cache miss, the success callback runs Render again with the same uid and
                // ignores its data argument; failure goes to OnError.
                UserRecordManager.Fetch(uid.ToString(), (data) => {
                    Render(uid);
                }, OnError);
            }
        }
    }

    void RenderSelf()
    {
        // On your own profile, transfer and messaging are hidden and only the edit button is
        // shown.
        btnTransfer.gameObject.SetActive(false);
        btnMessage.gameObject.SetActive(false);
        btnUpdateProfile.gameObject.SetActive(true);
        inputTagline.enabled = false;
        RenderCommon();
    }

    void RenderOther()
    {
        btnUpdateProfile.gameObject.SetActive(false);
        inputTagline.enabled = false;
        btnTransfer.gameObject.SetActive(true);
        btnMessage.gameObject.SetActive(true);
       
        // Receiver fields are copied into locals so the button closures use the values read at
        // render time.
        string receiverID = record.ID.ToString();
        string receiverName = record.GetString("nickname");
        string receiverAvatar = record.GetString("avatar");
        btnTransfer.onClick.AddListener(() => {
            TransferBox.Show(receiverID, receiverName, receiverAvatar);
        });
        btnMessage.onClick.AddListener(() => {
            Messenger.Show(receiverID.ToInteger());
        });
        RenderCommon();
    }

    void RenderCommon()
    {
        // The close listener is added here rather than in SetupHandlers, so both render paths get
        // it once per popup.
        btnClose.onClick.AddListener(Close);

        gameObject.SetButton("Panel/btnVipTable", VipTable.Show);
        gameObject.SetText("Panel/UserID", "UID: " + record.ID.ToString());
        gameObject.SetText("Panel/Name", record.GetString("nickname"));
        gameObject.SetText("Panel/Level", "LEVEL: " + record.GetString("level"));
        gameObject.SetText("Panel/Coin",  record.GetLong("coin").ToRangeNumber());
        gameObject.SetAvatar("Panel/Avatar", record.GetString("avatar"));
        gameObject.SetSprite("Panel/Nationality", "flag_" + record.GetString("nationality"));


        // The VIP level builds both the sprite name and the localization term, e.g. level 3 gives
        // "vip_3".
        string vipIconName = "vip_" + record.GetString("vip_level");
        string vipName = ScriptLocalization.Get(vipIconName);
        gameObject.SetSprite("Panel/VipIcon", vipIconName);
        gameObject.SetText("Panel/VIP", "VIP: " + vipName);
        inputTagline.text = record.GetString("slogan");

    }

    void OnError(String error, LitJson.JsonData errorInfo)
    {
        // The popup closes before the error is shown, so it does not stay open half-rendered.
        Close();
        ErrorHandler.Show(error, errorInfo);
    }
}
