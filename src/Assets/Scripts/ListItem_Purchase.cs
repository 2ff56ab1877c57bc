/*
 * One product row in the scroll list: it shows the store's title, keeps the server's YC price for
 * the monthly limit check, and passes its own GameObject to didSelect when selected.
 */
using UnityEngine;

public class ListItem_Purchase : MonoBehaviour
{
    public UILabel title;
	
	public System.Action<GameObject> didSelect;

    public int Price { get; private set; }
    public IabSkuDetail Info { get; private set; }

    public void Init(ProductInfoEx infoEx)
    {
        Info = infoEx.SkuDetail;
        Price = infoEx.ShopInfo.Yc;
        title.text = Info.Title;
    }
	
	private void DidSelect()
	{
		if(didSelect != null)
		{
			didSelect(gameObject);
		}
	}
}
