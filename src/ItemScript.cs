/*
 * Shop entry: a purchase takes the price from the profile's money and either adds ammo or marks a
 * car as owned in a bit mask. Each frame the entry redraws its label and turns its button on or
 * off from the current money and owned cars.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class ItemScript : MonoBehaviour
{
    public Text priceLabel;

    public Text countLabel;

    public int itemID;

    public int priceItem;

    public int buyCount;

    private string ownedCars;

    void Start()
    {
        priceLabel.text = "$" + priceItem.ToString();
    }

    public void buyItem()
    {
        if (PlayerProfile.money >= priceItem)
        {
            PlayerProfile.money -= priceItem;
            // IDs below 100 index the ammo array; 100 and up are car numbers counted from 100.
            if (itemID < 100)
            {
                long ammoCount = (long)PlayerProfile.ammoArray[itemID];
                ammoCount += buyCount;
                PlayerProfile.ammoArray[itemID] = ammoCount;
            }
            else
                PlayerProfile.haveCarMask += (int)Mathf.Pow(2, itemID - 100);
        }
    }

    void Update()
    {
        ownedCars = Convert.ToString(PlayerProfile.haveCarMask, 2);
        // Reversed so that string index 0 is the lowest bit: mask 4 is "100", reversed "001", so
        // index 2 marks item 102 as owned.
        ownedCars = Utils.Reverse(ownedCars);

        // The length check keeps cars above the highest set bit from indexing past the string.
        if (itemID >= 100 && itemID - 100 < ownedCars.Length && ownedCars[itemID - 100] == '1')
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
            // Button is disabled while the item is unaffordable.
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
