/*
 * Tests weapon switching against the guns bought in PlayerPrefs.
 */
using UnityEngine;
using Xunit;

public class PlayerWeaponTests : SceneTest
{
    [Theory]
    [InlineData(3)]
    [InlineData(6)]
    public void SwitchWeaponGoesToTheNextOwnedSlotAndBackToSlot0(int bought)
    {
        PlayerPrefs.SetInt("Gun" + bought + "Bought", 1);
        LevelScene s = StartLevel(0);
        Assert.True(s.weapons.weapons[0].activeSelf);
        // Slot 1 is reached without a purchase. Unbought slots are skipped, and after the bought
        // slot the order wraps to 0.
        foreach (int slot in new[] { 1, bought, 0, 1 })
        {
            s.game.SwitchWeapon();
            EngineLoop.Step();
            Assert.Equal(slot, s.weapons.currentweapon);
            Assert.Equal(slot, System.Array.FindIndex(s.weapons.weapons, w => w.activeSelf));
        }
    }
}
