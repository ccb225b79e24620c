/*
 * Binds one shop row GameObject to a product id. The constructor finds the row's txtName, txtType,
 * txtPrice and btnBuy children and wires the button to start a purchase of that id, and refresh
 * fills the texts from a Product.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Purchasing;

class ShopItem {
	public GameObject node { get; private set; }
	public Product product { get; private set; }
	public string pid { get; private set; }

	UnityEngine.UI.Text _txtName;
	UnityEngine.UI.Text _txtType;
	UnityEngine.UI.Text _txtPrice;

	public ShopItem(GameObject g, string pid) {
		this.pid = pid;
		node = g;
		_txtName = g.transform.Find("txtName").GetComponent<UnityEngine.UI.Text>();
		_txtType = g.transform.Find("txtType").GetComponent<UnityEngine.UI.Text>();
		_txtPrice = g.transform.Find("txtPrice").GetComponent<UnityEngine.UI.Text>();
		var btn = g.transform.Find("btnBuy").GetComponent<UnityEngine.UI.Button>();

		btn.onClick.AddListener(()=>{
			Singleton<ZIAP>.Instance.Purchase(pid, "iap_demo", null);
		});

	}

	/// <summary>
	/// A null product blanks all three texts instead of throwing.
	/// </summary>
	public void refresh(Product p) {
		product = p;
		_txtName.text = p == null ? string.Empty : p.metadata.localizedTitle;
		_txtType.text = p == null ? string.Empty : p.definition.type.ToString();
		_txtPrice.text = p == null ? string.Empty : p.metadata.localizedPriceString;
	}
}
