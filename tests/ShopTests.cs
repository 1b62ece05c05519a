/*
 * Checks the shop item buttons and the level-up panel against the static `PlayerProfile`. Items
 * spend money on ammo or cars, and the panel spends skill points on stats. A frame is run after
 * the actions so the labels and button states refresh.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests
{
    public ShopTests() { Scene.New(); }

    /// <summary>
    /// An id of 1 buys ammo into `ammoArray[1]`, and an id of 102 buys a car. `buyCount` is the
    /// ammo amount added by each purchase.
    /// </summary>
    static ItemScript Item(int id, int price, int count)
    {
        var item = Scene.Add<ItemScript>();
        item.gameObject.AddComponent<Button>();
        item.priceLabel = Scene.Add<Text>();
        item.countLabel = Scene.Add<Text>();
        item.itemID = id;
        item.priceItem = price;
        item.buyCount = count;
        return item;
    }

    [Fact]
    public void BuyingAmmoTakesTheMoneyAndFillsItsSlotUntilUnaffordable()
    {
        PlayerProfile.money = 50;
        ItemScript item = Item(1, 30, 25);
        Engine.Frame();
        Assert.Equal("$30", item.priceLabel.text);
        // The first purchase costs 30 of the 50. The second cannot be afforded and changes
        // nothing, so the price turns red and the button is disabled.
        item.buyItem();
        item.buyItem();
        Engine.Frame();
        Assert.Equal(20, PlayerProfile.money);
        // The ammo slots hold boxed long values, so the expected value is 25L.
        Assert.Equal(25L, PlayerProfile.ammoArray[1]);
        Assert.Equal("25", item.countLabel.text);
        Assert.Equal(Color.red, item.priceLabel.color);
        Assert.False(item.GetComponent<Button>().enabled);
    }

    [Fact]
    public void BuyingACarSetsItsBitAndShowsPurchased()
    {
        PlayerProfile.money = 100;
        PlayerProfile.haveCarMask = 1;
        ItemScript item = Item(102, 40, 0);
        Engine.Frame();
        // The car mask goes from 1 to 5: buying id 102 adds the value 4 and keeps the bit that was
        // already set.
        item.buyItem();
        Engine.Frame();
        Assert.Equal(60, PlayerProfile.money);
        Assert.Equal(5, PlayerProfile.haveCarMask);
        Assert.Equal("Purchased", item.priceLabel.text);
        Assert.False(item.GetComponent<Button>().enabled);
    }

    static LevelUpPanelController Panel()
    {
        var panel = Scene.Add<LevelUpPanelController>();
        panel.SkillPointLabel = Scene.Add<Text>();
        panel.MeleeDamageLevelLabel = Scene.Add<Slider>();
        panel.HealthLevelLabel = Scene.Add<Slider>();
        panel.RegenLevelLabel = Scene.Add<Slider>();
        panel.RangeDamageLevelLabel = Scene.Add<Slider>();
        panel.ArrmorLevelLabel = Scene.Add<Slider>();
        panel.playerStatController = Scene.Add<PlayerStatController>("Player");
        return panel;
    }

    [Fact]
    public void EachLevelUpButtonSpendsOnePointWhilePointsLastWithinTheCap()
    {
        PlayerProfile.skillPoint = 5;
        LevelUpPanelController panel = Panel();
        Engine.Frame();
        // After 50 damage the player has 50 HP. The health upgrade raises max HP from 100 to 120
        // and heals by the same 20, giving 70.
        panel.playerStatController.TakeDamage(50);
        panel.upMeleeDamage();
        panel.upRangeDamage();
        panel.upHealth();
        panel.upArrmor();
        panel.upRegeneration();
        // All five points are spent by this call, so this second melee upgrade is refused.
        panel.upMeleeDamage();
        Assert.Equal(0, PlayerProfile.skillPoint);
        Assert.Equal(1, PlayerProfile.meleeDamageLevel);
        Assert.Equal(1, PlayerProfile.arrmor);
        Assert.Equal(120, PlayerProfile.maxHP);
        Assert.Equal(70, panel.playerStatController.CurrentHp);
        Engine.Frame();
        Assert.Equal("Skill points: 0", panel.SkillPointLabel.text);
        // The melee slider shows level over a cap of 7, so level 1 reads 1/7.
        Assert.Equal(1 / 7f, panel.MeleeDamageLevelLabel.value);
        PlayerProfile.skillPoint = 5;
        // At melee level 7 and max HP 240 both upgrades are refused and no points are spent.
        PlayerProfile.meleeDamageLevel = 7;
        PlayerProfile.maxHP = 240;
        panel.upMeleeDamage();
        panel.upHealth();
        Assert.Equal(5, PlayerProfile.skillPoint);
    }
}
