using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace JALNERA
{
    /// <summary>
    /// Raises onTrigger on the fifth click in a row, each within 2 s of the one before.
    /// </summary>
    [RequireComponent(typeof(Button))]
    public class SecretSwitch : MonoBehaviour
    {
        public UnityEvent onTrigger = new UnityEvent();

        int _clicks;
        float _lastClick = -10;

        void Awake()
        {
            GetComponent<Button>().onClick.AddListener(Click);
        }

        void Click()
        {
            _clicks = Time.time - _lastClick < 2 ? _clicks + 1 : 1;
            _lastClick = Time.time;
            if (_clicks >= 5)
            {
                _clicks = 0;
                onTrigger.Invoke();
            }
        }
    }
}
