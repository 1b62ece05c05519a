using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

/// <summary>
/// Shop entry. IDs under 100 are ammo slots, and 100 and up are cars stored as bits of haveCarMask.
/// </summary>
public class ItemScript : MonoBehaviour
{
    public Text priceLabel;

    public Text countLabel;

    public int itemID;

    public int priceItem;

    public int buyCount;

    private string strBuyGun;

    void Start()
    {
        priceLabel.text = "$" + priceItem.ToString();
    }

    public void buyItem()
    {
        if (PlayerProfile.money >= priceItem)
        {
            PlayerProfile.money -= priceItem;
            if (itemID < 100)
            {
                // Unboxing needs the element to be a boxed long, or the cast throws.
                long ammoCount = (long)PlayerProfile.ammoArray[itemID];
                List<object> ammo = PlayerProfile.ammoArray;
                ammoCount += buyCount;
                ammo[itemID] = ammoCount;
                PlayerProfile.ammoArray = ammo;
            }
            else
                PlayerProfile.haveCarMask += (int)Mathf.Pow(2, itemID - 100);
        }
    }

    void Update()
    {
        // Reversed so index n is bit n: mask 4 gives "100", then "001".
        strBuyGun = Convert.ToString(PlayerProfile.haveCarMask, 2);
        strBuyGun = Utils.Reverse(strBuyGun);

        // The length check covers high bits absent from the string.
        if (itemID >= 100 && itemID - 100 < strBuyGun.Length && strBuyGun[itemID - 100] == '1')
        {
            GetComponent<Button>().enabled = false;
            priceLabel.text = "Purchased";
            priceLabel.color = Color.yellow;

        }
        else
        {
            if (countLabel && itemID < 100)
            {
                countLabel.text = PlayerProfile.ammoArray[itemID].ToString();
            }
            if (PlayerProfile.money < priceItem)
            {
                priceLabel.color = Color.red;
                GetComponent<Button>().enabled = false;
            }
            else
            {
                priceLabel.color = Color.white;
                GetComponent<Button>().enabled = true;
            }
        }
    }
}
