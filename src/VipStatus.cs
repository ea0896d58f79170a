/*
 * Shows VIP points progress and the current and next VIP icons. It renders once in Awake and again
 * on each LocalData.OnSet event while the component is enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using MyExtension;

public class VipStatus : MonoBehaviour
{
    [SerializeField]
    Text txtAmount;

    [SerializeField]
    Slider sliderProgress;

    void Awake()
    {
        Render();
    }

    void OnEnable()
    {
        // Listening only while enabled keeps a disabled panel from re-rendering.
        LocalData.OnSet.AddListener(Render);
    }

    void OnDisable()
    {
        LocalData.OnSet.RemoveListener(Render);
    }

    void Render()
    {
        txtAmount.text = string.Format("{0} / {1}", SingletonRecordData<AccountRecord>.GetInteger("vp"), SingletonRecordData<AccountRecord>.GetInteger("vp_next"));
        // The cast to float avoids integer division; for example, 250 of 1000 points gives 0.25
        // rather than 0.
        sliderProgress.value = (float)SingletonRecordData<AccountRecord>.GetInteger("vp")/SingletonRecordData<AccountRecord>.GetInteger("vp_next");
        string spriteNameCurrent = string.Format("vip_{0}", SingletonRecordData<AccountRecord>.GetInteger("vip_level"));
        // The next icon is one level up, e.g. level 2 shows vip_2 and vip_3.
        string spriteNameNext = string.Format("vip_{0}", SingletonRecordData<AccountRecord>.GetInteger("vip_level") + 1);

        gameObject.SetSprite("VipIconCurrent", spriteNameCurrent);
        gameObject.SetSprite("VipIconNext", spriteNameNext);
    }
}
