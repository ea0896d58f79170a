/*
 * Runs a sliding chat panel. Messages and activity notices are cloned from a template row and
 * parented beside it. After a 0.1 s delay, each row's text height sets the row size and grows the
 * scroll content. Text typed into the input field is sent on end of edit as a "content" entry to
 * AppData's "messages" target, and Post does not add a row itself. The panel slides between two
 * local x positions with DOTween. Awake hides the panel and writes the localized admin text and
 * icon into the template, so every later clone starts from those values.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;
using I2.Loc;
using LitJson;
using AccountSystem;
using MyExtension;

public class Chat : MonoBehaviour
{
    public GameObject MessageTemplate;
    public GameObject ChatPanel;
    public GameObject Content;
    public Scrollbar Scrollbar;
    public InputField InputField;
    public Button BtnToggleChat;
    public Image playerAvatar;

    /// <summary>
    /// Holds the state that ToggleChatPanel flips. It starts false, which matches the Hide(2) call
    /// in Awake.
    /// </summary>
    bool _chatOn=false;
    public string AdminIcon = "m001";

    float _minHeight = 50f;
    /// <summary>
    /// Local x of the panel when hidden and when shown, used by Hide and Show.
    /// </summary>
    float _chatOffX = -860;
    float _chatOnX = -400;

    public string info;

    void Awake()
    {
        BtnToggleChat.onClick.AddListener(ToggleChatPanel);
        InputField.onEndEdit.AddListener(Post);

        SetAdminInfo();
    }


    public void SetPlayerAvatar(string spriteName)
    {
        UserAvatar.Set(playerAvatar, spriteName);
    }

    void SetAdminInfo()
    {
        // Slides the panel to the hidden position over 2 s at startup.
        Hide(2);
        Text text = MessageTemplate.transform.FindChild("Text").GetComponent<Text>();
        text.text = ScriptLocalization.Get(info);
        Image avatar = MessageTemplate.transform.FindChild("Avatar").GetComponent<Image>();
        UserAvatar.Set(avatar, AdminIcon);
    }

    public void PostActivity(string activity, string url = null)
    {
        // Activity rows always carry the admin icon, which is set here on the clone rather than
        // through CreateNewMessage.
        GameObject newMsgObject = Instantiate(MessageTemplate);
        
        Text text = newMsgObject.transform.FindChild("Text").GetComponent<Text>();
        text.text = activity;

        Image avatar = newMsgObject.transform.FindChild("Avatar").GetComponent<Image>();
        UserAvatar.Set(avatar, AdminIcon);

        newMsgObject.transform.SetParent(MessageTemplate.transform.parent, false);
        // The row's height is read 0.1 s after parenting, not in the same frame.
        Helper.Delay(0.1f, ()=>{UpdateLayout(newMsgObject);});       
    }


    public void PostMessage(string text=null, string avatarID=null, string senderID=null, string nickname=null)
	{
        // With a nickname, text "hi" and nickname "nick" become "[nick]: hi". Without one, the
        // text is used as is.
        if(nickname!=null) 
        {
            text = "[" + nickname + "]: " + text;
        }

	    GameObject newMessage = CreateNewMessage(text, avatarID, senderID, nickname);
        
        newMessage.transform.SetParent(MessageTemplate.transform.parent, false);
        Helper.Delay(0.1f, ()=>{UpdateLayout(newMessage);});
	}

	void UpdateLayout(GameObject message)
	{
        float height = GetMessageHeight(message);
        // Rows shorter than 50 are raised to 50, and 10 spacing is added. A 30-high text gives a
        // 60-high row, and the content grows by 60.
        height = height > _minHeight ? height : _minHeight;

         float spacing = 10f;

         message.GetComponent<LayoutElement>().preferredHeight = height + spacing;

        RectTransform contentTransform = Content.GetComponent<RectTransform>();
        float x = contentTransform.sizeDelta.x;
        float y = contentTransform.sizeDelta.y;
        y = y + height + spacing;
        contentTransform.sizeDelta = new Vector2(x, y);
       
        // Once the content is taller than 308, a scrollbar already below 0.1 is set to 0 after
        // another 0.1 s delay. Otherwise its position is left alone.
        if(y>308f)
        {
            if(Scrollbar.value<0.1f)
            {
                Helper.Delay(0.1f, ()=>{Scrollbar.value=0f;});        
            }
            
        }
	}

    float GetMessageHeight(GameObject message)
    {
        Text text = message.transform.FindChild("Text").GetComponent<Text>();
        return text.rectTransform.sizeDelta.y;
    }

	GameObject CreateNewMessage(string text, string avatarID=null, string userID=null, string userName=null)
	{
        GameObject newMessage = Instantiate(MessageTemplate);
        newMessage.SetText("Text", text);
        newMessage.SetAvatarButton("Avatar", avatarID, userID);
        return newMessage;
	}

    public void ToggleChatPanel()
    {
        _chatOn = !_chatOn;
        if(_chatOn) {Show();}
        else {Hide();}
    }

    public void Hide(float time = 1)
    {
        ChatPanel.transform.DOLocalMoveX(_chatOffX, time);
    }

    public void Show(float time = 1)
    {
        ChatPanel.transform.DOLocalMoveX(_chatOnX, time);
    }

    public void ClearInput()
    {
        InputField.text = string.Empty;
    }

    /// <summary>
    /// Runs on the input field's end of edit. Empty text is logged and dropped, and the field is
    /// not cleared here, since ClearInput is separate.
    /// </summary>
    void Post(string content)
    {
        print("== post: " + content);
        if(string.IsNullOrEmpty(content))
        {
            print("== empty! ==");
            return;
        }

        Dictionary<string, string> data= new Dictionary<string, string>
        {
            {"content", content}
        };

        AppData.Post("messages", data);
    }
}
