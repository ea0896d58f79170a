/*
 * Shows LocalData.coin in a text field and re-renders on each "coin" set while the component is
 * enabled.
 */
using UnityEngine;
using UnityEngine.UI;
using NumberExtension;
using MyExtension;

public class CoinBar : MonoBehaviour{
	[SerializeField]
	Text txtAmount;

	void Start () {
		Render();
	}

    void OnEnable()
    {
        // Listens only while enabled, and renders the current value on each enable.
        LocalData.onSet("coin").AddListener(Render);
        Render();
    }

    void OnDisable()
    {
        LocalData.onSet("coin").RemoveListener(Render);
    }

	void Render()
	{
     	if(txtAmount==null){return;}

        // A value larger than the number currently shown is animated as a running count. Equal or
        // smaller values are written straight away in thousand format.
        if(LocalData.coin>StringDataExtension.ToLong(txtAmount.text))
        {
            txtAmount.RenderRunningNumber(LocalData.coin);
        }
        else
        {
            txtAmount.text = LocalData.coin.ToThousandFormatString();
        }
    }
}
