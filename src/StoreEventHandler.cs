using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The base of scripts that sell through the store. BuyProduct calls BuyCoinsSuccess only when the
/// store says the purchase is paid; otherwise it tells the user in tooltipText.
/// </summary>
public class StoreEventHandler : MonoBehaviour {
	public Text tooltipText;

	protected void Start () {
		tooltipText.text = string.Empty;
	}

	public void ShowToolTipText(string message){
		tooltipText.text = message;
	}

	public void BuyProduct(string productName){
		if(Store.Purchase(productName))
			BuyCoinsSuccess(productName);
		else
			ShowToolTipText("Purchase not completed: " + productName);
	}

	public virtual void BuyCoinsSuccess(string itemName){
	}
}
