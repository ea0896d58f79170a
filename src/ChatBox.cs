/*
 * Shows a temporary speech bubble. The static ShowBoxMessage instantiates a prefab and calls
 * ShowMessage, which fills in the text and avatar, optionally follows a target transform each
 * frame, and starts a fade-out coroutine that destroys the object about 5 s later. An optional
 * SortingOrderUpdator pushes sorting layer and order onto the bubble's Canvas, and OnDestroy
 * removes that handler. Awake caches children of Root by name, so Root needs a LayoutElement, a
 * Text, an "Avatar" child with an Image and an "Arrow" child.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;

public class ChatBox : MonoBehaviour
{
	public Transform Root;

	RectTransform _textRectTransform;
	LayoutElement _layout;
	Text _label;
	Image _avatar;

	Transform _target;
	Canvas _canvas;

	Transform _arrow;

	bool _playing;

	SortingOrderUpdator _sortUpdator;

	float _minHeight = 60;

	static readonly float DisplayTime = 3f;
	
	public static ChatBox ShowBoxMessage(GameObject prefab, string text, Sprite avatar=null, Transform target=null, SortingOrderUpdator updator=null)
	{
		GameObject boxObject = Instantiate(prefab);
		ChatBox box = boxObject.GetComponent<ChatBox>();
		box.ShowMessage(text, avatar, target, updator);
		return box;
	}

	public void ShowMessage(string text, Sprite avatar=null, Transform target=null, SortingOrderUpdator updator=null){
		_label.text = text;
		_target = target;
		_playing = true;
		_avatar.sprite = avatar;

		_sortUpdator = updator;
		if(_sortUpdator!=null)
		{
			_sortUpdator.OnSortChanged += OnSortChanged;
		}

		UpdateLayout();

		// Root stays hidden until AutoFadeOut re-enables it one frame later, after a second layout
		// pass.
		Root.gameObject.SetActive(false);

		if(_target!=null){
			StartCoroutine(FollowTarget());
		}

		StartCoroutine(AutoFadeOut());
	}

	void OnSortChanged(string sortLayer, int sortOrder)
	{
		_canvas.sortingLayerName = sortLayer;
		_canvas.sortingOrder = sortOrder;
	}

	void UpdateLayout()
	{
		float height = GetMessageHeight();
        // A text 40 high gives max(40, 60) + 25 = 85.
        _layout.preferredHeight = Mathf.Max(height, _minHeight) + 25;
	}

	float GetMessageHeight()
    {
       return _textRectTransform.sizeDelta.y;
    }

    float GetMessageWidth()
    {
		return _textRectTransform.sizeDelta.x;
    }

    IEnumerator AutoFadeOut()
	{
        UpdateLayout();
		yield return null;

        Root.gameObject.SetActive(true);

		// start to fadeout
		float time = 0;
		const float timeStayed = 2;

		// For 2 s the height is recomputed every frame. Then every Graphic under Root fades to
		// alpha 0 over DisplayTime (3 s), after which the object is destroyed.
		while(time<timeStayed)
		{
			time = time + Time.deltaTime;
            UpdateLayout();
			yield return new WaitForEndOfFrame();
		}

		Graphic[] graphics = Root.GetComponentsInChildren<Graphic>();
		for(int i=0; i<graphics.Length; i++)
		{
			graphics[i].CrossFadeAlpha(0, DisplayTime, false);
		}
		yield return new WaitForSeconds(DisplayTime);
		Destroy(gameObject);
	}

	IEnumerator FollowTarget()
	{
		while(_playing)
		{
			if(_target!=null)
			{
				// preferredHeight is scaled by 1/100 to world units. A height of 85 gives 0.85 / 2
				// - 0.25 = 0.175 above the target.
				float adjustY = _layout.preferredHeight / 100;

				adjustY = adjustY/2 - 0.25f;
                float x = _target.position.x;
				// The box centre is clamped to ±5.68 minus half its width in world units, so a
				// 200-wide box stays within -4.68..4.68.
				x = Mathf.Max(x, -5.68f+_layout.preferredWidth/200);
                x = Mathf.Min(x, 5.68f-_layout.preferredWidth/200);

				Root.position = new Vector3(x, _target.position.y + adjustY, _target.position.z);

                // The arrow follows the target's unclamped x, so it keeps pointing at the target
                // when the box is pushed in from an edge.
                _arrow.position = new Vector3(_target.position.x, _arrow.position.y, _arrow.position.z);
			}

            yield return new WaitForEndOfFrame();
		}
	}

	void Awake()
	{
		_layout = Root.GetComponent<LayoutElement>();
		_label = Root.GetComponentInChildren<Text>();
		_avatar = Root.FindChild("Avatar").GetComponentInChildren<Image>();

		_canvas = GetComponent<Canvas>();

		_arrow = Root.FindChild("Arrow");

		_textRectTransform = _label.rectTransform;
	}

	void OnDestroy()
	{
		if(_sortUpdator!=null)
		{
			_sortUpdator.OnSortChanged -= OnSortChanged;
		}
	}
}
