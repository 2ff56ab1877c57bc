/*
 * Two server responses to a shop purchase, one priced in YC and one in medals, each filled
 * positionally by Parse from a decoded MessagePack array. The *FromInterface properties re-expose
 * the fields under the shared IRocBuyShop names. Code holding only the interface can therefore
 * read the new balance, the amount spent, the bought template id, the limit counters and the
 * returned item records without knowing which shop answered.
 */
using System;

namespace PELDETRO.Net
{
	/// <summary>
	/// NowYc and UseYc are mapped onto the generic point members of the interface.
	/// </summary>
	public class RocBuyShop : IRocBuyShop, IMsgPack {
	  public int ClassCodeFromInterface {
	    get {
	      return ClassCode;
	    }
	  }

	  public int NowPointFromInterface {
	    get {
	      return NowYc;
	    }
	  }

	  public int UsePointFromInterface {
	    get {
	      return UseYc;
	    }
	  }

	  public int BuyItemTemplateidFromInterface {
	    get {
	      return BuyItemTemplateid;
	    }
	  }
	  public int Count1dayFromInterface {
	    get {
	      return Count1day;
	    }
	  }
	  public int CountPeriodFromInterface {
	    get {
	      return CountPeriod;
	    }
	  }

	  public RocItem[] RocItemFromInterface {
	    get {
	      return RocItem;
	    }
	  }


	  public int ClassCode { get; protected set; }
	  public int NowYc { get; protected set; } /*保持YCの値*/
	  public int UseYc { get; protected set; } /*使用YCの値*/
	  public int BuyItemTemplateid { get; protected set; } /*購入したアイテムのtemplateid*/
	  public int Count1day { get; protected set; } /*指定したitem_template_idの1日あたりの購入可能制限数*/
	  public int CountPeriod { get; protected set; } /*指定したitem_template_idの期間中の複数購入可能数*/
	  public RocItem[] RocItem { get; protected set; } /*ショップアイテム取得送信した時のアイテム林のリスト*/




	  //
	  //  メッセージ解析
	  //
	  public void Parse(object[] obj) {
	    // Expects at least seven elements in fixed order; a null array throws
	    // ArgumentNullException before any field is set.
	    if( obj == null )
	      throw new System.ArgumentNullException();
	    // Convert.ToInt32 accepts whatever numeric type the decoder produced and throws for values
	    // outside the int range.
	    ClassCode = Convert.ToInt32(obj[0]);
	    NowYc = Convert.ToInt32(obj[1]);
	    UseYc = Convert.ToInt32(obj[2]);
	    BuyItemTemplateid = Convert.ToInt32(obj[3]);
	    Count1day = Convert.ToInt32(obj[4]);
	    CountPeriod = Convert.ToInt32(obj[5]);
	    // Element 6 is the nested list of item records; the as cast gives null if that element is
	    // not an object array.
	    RocItem = MsgPackHelper.ParseArrayList<RocItem>(obj[6] as object[]);
	  }

	}

	/// <summary>
	/// Same layout as RocBuyShop with medal amounts in positions 1 and 2;
	/// Item.UpdateFrom(RocBuyMedalShop) copies NowMedal into the medal item's Count.
	/// </summary>
	public class RocBuyMedalShop : IRocBuyShop, IMsgPack {
	  public int ClassCodeFromInterface {
	    get {
	      return ClassCode;
	    }
	  }

	  public int NowPointFromInterface {
	    get {
	      return NowMedal;
	    }
	  }

	  public int UsePointFromInterface {
	    get {
	      return UseMedal;
	    }
	  }

	  public int BuyItemTemplateidFromInterface {
	    get {
	      return BuyItemTemplateId;
	    }
	  }
	  public int Count1dayFromInterface {
	    get {
	      return Count1day;
	    }
	  }
	  public int CountPeriodFromInterface {
	    get {
	      return CountPeriod;
	    }
	  }

	  public RocItem[] RocItemFromInterface {
	    get {
	      return RocItem;
	    }
	  }


	  public int ClassCode { get; protected set; }
	  public int NowMedal { get; protected set; } /*保持メダルの値*/
	  public int UseMedal { get; protected set; } /*使用メダルの値*/
	  public int BuyItemTemplateId { get; protected set; } /*購入したアイテムのtemplateid*/
	  public int Count1day { get; protected set; } /*指定したitem_template_idの1日あたりの購入可能制限数*/
	  public int CountPeriod { get; protected set; } /*指定したitem_template_idの期間中の複数購入可能数*/
	  public RocItem[] RocItem { get; protected set; } /*ショップアイテム取得送信した時のアイテム林のリスト*/




	  //
	  //  メッセージ解析
	  //
	  public void Parse(object[] obj) {
	    if( obj == null )
	      throw new System.ArgumentNullException();
	    ClassCode = Convert.ToInt32(obj[0]);
	    NowMedal = Convert.ToInt32(obj[1]);
	    UseMedal = Convert.ToInt32(obj[2]);
	    BuyItemTemplateId = Convert.ToInt32(obj[3]);
	    Count1day = Convert.ToInt32(obj[4]);
	    CountPeriod = Convert.ToInt32(obj[5]);
	    RocItem = MsgPackHelper.ParseArrayList<RocItem>(obj[6] as object[]);
	  }

	}

} // of namespace PELDETRO.Net
