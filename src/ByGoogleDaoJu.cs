/*
 * Shows one purchasable booster entry from the dDataBuyDaojuGoogle table, keeping the row key as
 * Id and reading an extra gold price. SetType fills the fields and texts from the row.
 * ClickBuyDaoju writes count, money, icon, Id, name and intro into DataManager and opens the
 * ReadBuy UI. Both methods compare Id with the saved DB_BuyInitlist0 value, so the price shown and
 * the price passed on each depend on that stored value at the moment of the call.
 */
using UnityEngine;
using UnityEngine.UI;

public class ByGoogleDaoJu : MonoBehaviour {

    public int Id;
    public int IconID;
    public bool btype;
    public int iCount;
    public int price;
    public int gold;
    public string dname;
    public string dintro;

    public Image iconObj;
    public Text Tprice;
    public Text Tprice1;
    public Text TCount;
    public Text GbText;
   
    public Sprite gbSp;

    public Image TypeImg;


    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void SetType(string index)
    {
        Id = int.Parse(index);
     
        
        string btypes = Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["btype"];
        iCount = int.Parse(Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["iCount"].ToString());
        IconID = int.Parse(Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["iconid"].ToString());
        price = int.Parse(Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["price"].ToString());
        gold = int.Parse(Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["gold"].ToString());
        dname = Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["bname"].ToString();
        dintro = Singleton<DataManager>.Instance.dDataBuyDaojuGoogle[index]["intro"].ToString();

        iconObj.sprite = Util.GetResourcesSprite("Img/ShowIcon/boosters_icon_" + IconID, 284, 200);
        TCount.text = "x" + iCount;

        // For a btype of "0" no price text or visibility is changed, so the entry keeps whatever
        // its texts already held.
        if (btypes == "0")
        {
            btype = false;
        }  
        else
        {
           
            btype = true;
          
            TypeImg.sprite = gbSp;


            // Both prices are shown only when the stored DB_BuyInitlist0 value equals this row's
            // Id and is not 0. With the default 0, no row matches. For example, a stored 3 makes
            // only the row keyed "3" show price in Tprice1 and gold in Tprice.
            if (Singleton<DataManager>.Instance.GetDBKey("DB_BuyInitlist0", 0) == Id && Singleton<DataManager>.Instance.GetDBKey("DB_BuyInitlist0", 0) != 0)
            {
                TypeImg.sprite = gbSp;
                Tprice1.text = price.ToString();
                Tprice.text = gold.ToString();
                GbText.gameObject.SetActive(false); 
            }
            else
            {
                GbText.text = "" + price;
                GbText.gameObject.SetActive(true);
                Tprice1.gameObject.SetActive(false);
                Tprice.gameObject.SetActive(false);
            }
      
        }

    }

    public void ClickBuyDaoju()
    {
        SoundController.Sound.playNow("button");

        Singleton<DataManager>.Instance.BuySkillCount = iCount;
        // The DB_BuyInitlist0 test is read again here rather than cached from SetType, so the
        // money handed on follows the key's current value.
        if (Singleton<DataManager>.Instance.GetDBKey("DB_BuyInitlist0", 0) == Id && Singleton<DataManager>.Instance.GetDBKey("DB_BuyInitlist0", 0) != 0)
        {
            Singleton<DataManager>.Instance.BuySkillMoney = gold;
        }
        else
        {
            Singleton<DataManager>.Instance.BuySkillMoney = price;
        }       
        Singleton<DataManager>.Instance.BuySkillIndex = IconID;
        
        Singleton<DataManager>.Instance.BuySkillId = Id;

        // bBuySkillType is set to the inverse of btype.
        if (btype)
        {
            Singleton<DataManager>.Instance.bBuySkillType = false;
        }
        else
        {
            Singleton<DataManager>.Instance.bBuySkillType = true;
        }

        Singleton<DataManager>.Instance.BuySkillName = dname;
        Singleton<DataManager>.Instance.BuySkillIntro = dintro;

        Singleton<UIManager>.Instance.OpenUI(EnumUIType.ReadBuy);


    }



}
