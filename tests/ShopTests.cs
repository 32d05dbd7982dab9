/*
 * Drives the gun and upgrade shop windows through clicks. Each window is shown with RefreshWindow
 * and loaded with LoadWindow, and items are browsed with ChangeItem. Purchases go through the
 * DialogBox: Yes charges the wallet, while No and Ok close it without a charge. Restarts check
 * that the wallet, the weapons owned, the gun mounts and the upgrade levels persist.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : SceneTest {
	/// <summary>
	/// Both clicks are needed: RefreshWindow shows the window, then the window's own LoadWindow
	/// runs.
	/// </summary>
	static void OpenGuns () { Run ("click MenuController RefreshWindow GunWindow", "click GunWindow LoadWindow"); }
	static void OpenUpgrades () { Run ("click MenuController RefreshWindow UpgradeWindow", "click UpgradeWindow LoadWindow"); }

	[Fact]
	public void GunWindowBrowsesAllWeaponsWrappingAtBothEnds () {
		OpenGuns ();
		Assert.Equal ("2000", Text ("Wallet"));
		Assert.Equal ("Pistol", Text ("ItemTitle"));
		Assert.Equal ("0 OWNED", Text ("ItemQtd"));
		Assert.Equal ("499.5", Text ("ItemCost"));
		// The bars are fractions: damage 1 of 4, clip 12 of 60, reload 1 of 4.
		Assert.Equal (1 / 4f, Get<Image> ("DamageBar").fillAmount);
		Assert.Equal (12 / 60f, Get<Image> ("ClipBar").fillAmount);
		Assert.Equal (1 / 4f, Get<Image> ("ReloadBar").fillAmount);
		Assert.Equal ("Image/Gun/1", Sprite ("ItemImg"));
		// Nothing is owned yet, so buying is enabled and equipping is not.
		Assert.True (Get<Button> ("BuyButton").interactable);
		Assert.False (Get<Button> ("EquipButton").interactable);
		Assert.Equal ("Image/none", Sprite ("Gun0Equipped"));

		// Going back from the first weapon wraps to the last, Machine gun; two steps forward reach
		// Shotgun.
		Run ("click GunWindow ChangeItem -1");
		Assert.Equal ("Machine gun", Text ("ItemTitle"));
		Run ("click GunWindow ChangeItem 1");
		Assert.Equal ("Pistol", Text ("ItemTitle"));
		Run ("click GunWindow ChangeItem 1");
		Assert.Equal ("Shotgun", Text ("ItemTitle"));
		Assert.Equal ("Image/Gun/2", Sprite ("ItemImg"));
	}

	[Fact]
	public void BuyingAWeaponTakesTheCostAndLasts () {
		OpenGuns ();
		Run ("click GunWindow BuyButton");
		Assert.Equal ("Confirm purchase", Text ("Title"));
		Assert.True (Active ("Yes") && Active ("No"));
		Run ("click DialogBox YesButton");
		// Yes takes the wallet from 2000 to 1500 and closes the dialog.
		Assert.Equal (1500, Wallet);
		Assert.Equal ("1 OWNED", Text ("ItemQtd"));
		Assert.False (Player.Find ("DialogBox").activeSelf || Player.Find ("Yes").activeSelf);

		// The purchase survives a restart.
		Restart ();
		OpenGuns ();
		Assert.Equal ("1 OWNED", Text ("ItemQtd"));
		Assert.Equal ("1500", Text ("Wallet"));
	}

	[Fact]
	public void BuyingStopsAtTwoAndNeedsFunds () {
		OpenGuns ();
		Run ("click GunWindow BuyButton", "click DialogBox NoButton");
		Assert.Equal (2000, Wallet);
		Assert.Equal ("0 OWNED", Text ("ItemQtd"));
		// Two purchases reach the limit of 2, disable the buy button and leave 1000.
		Run ("click GunWindow BuyButton", "click DialogBox YesButton", "click GunWindow BuyButton", "click DialogBox YesButton");
		Assert.Equal ("2 OWNED", Text ("ItemQtd"));
		Assert.False (Get<Button> ("BuyButton").interactable);

		// The machine gun costs more than the 1000 left, so the dialog asks for funds.
		Run ("click GunWindow ChangeItem -1", "click GunWindow BuyButton");
		Assert.Equal ("Get more funds", Text ("Title"));
		Assert.True (Active ("Ok") && Active ("MoreFunds"));
		Assert.False (Active ("Yes"));
		Run ("click DialogBox OkButton");
		Assert.Equal (1000, Wallet);
		Assert.Equal ("0 OWNED", Text ("ItemQtd"));
		Assert.False (Active ("DialogBox"));
	}

	[Fact]
	public void MountingMovesASingleCopyBetweenGunPoints () {
		OpenGuns ();
		// Equipping opens the gun point choice; point 1 fills slot Gun0 and then disables that
		// slot's button.
		Run ("click GunWindow BuyButton", "click DialogBox YesButton", "click GunWindow EquipWeapon");
		Assert.True (Get<Button> ("Gun0Button").interactable && Active ("SelectGunPosition"));
		Run ("click GunWindow SelectGunPoint 1");
		Assert.Equal ("Image/Gun/1", Sprite ("Gun0Equipped"));
		Assert.Equal ("Image/none", Sprite ("Gun1Equipped"));
		Assert.False (Get<Button> ("Gun0Button").interactable);

		// Choosing point 2 moves the one pistol, so after the restart Gun0 is empty and Gun1 holds
		// it.
		Run ("click GunWindow EquipWeapon", "click GunWindow SelectGunPoint 2");
		Restart ();
		OpenGuns ();
		Assert.Equal ("Image/none", Sprite ("Gun0Equipped"));
		Assert.Equal ("Image/Gun/1", Sprite ("Gun1Equipped"));
	}

	[Fact]
	public void UpgradeWindowBrowsesWrappingAtBothEnds () {
		OpenUpgrades ();
		Assert.Equal ("Armor", Text ("UpgradeName"));
		Assert.Equal ("+0 Armor", Text ("CurrentLevel"));
		Assert.Equal ("+10 Armor", Text ("NextLevel"));
		Assert.Equal ("300$", Text ("NextLevelCost"));
		Assert.Equal ("Image/Upgrade/1", Sprite ("UpgradeImage"));
		// With two upgrades, stepping forward from Nitro and back from Armor both wrap.
		Run ("click UpgradeWindow ChangeItem 1");
		Assert.Equal ("Nitro", Text ("UpgradeName"));
		Run ("click UpgradeWindow ChangeItem 1");
		Assert.Equal ("Armor", Text ("UpgradeName"));
		Run ("click UpgradeWindow ChangeItem -1");
		Assert.Equal ("Nitro", Text ("UpgradeName"));
	}

	[Fact]
	public void UpgradingRaisesTheLevelOrAsksForFunds () {
		OpenUpgrades ();
		Run ("click UpgradeWindow PressUpgrade");
		Assert.Equal ("Confirm purchase", Text ("Title"));
		Run ("click DialogBox YesButton");
		// The first level costs 300 and the next 600.
		Assert.Equal (1700, Wallet);
		Assert.Equal ("1700$", Text ("UpgradeWallet"));
		Assert.Equal ("+10 Armor", Text ("CurrentLevel"));
		Assert.Equal ("+20 Armor", Text ("NextLevel"));
		Assert.Equal ("600$", Text ("NextLevelCost"));

		Restart ();
		OpenUpgrades ();
		Assert.Equal ("600$", Text ("NextLevelCost"));
		// With only 100 the dialog asks for funds, and Ok leaves the wallet and level unchanged.
		PlayerPrefs.SetInt ("wallet", 100);
		Run ("click UpgradeWindow PressUpgrade");
		Assert.Equal ("Get more funds", Text ("Title"));
		Run ("click DialogBox OkButton");
		Assert.Equal (100, Wallet);
		Assert.Equal ("600$", Text ("NextLevelCost"));

		PlayerPrefs.SetInt ("wallet", 2000);
		// Two more levels cost 600 and 1200, taking 2000 down to 200.
		Run ("click UpgradeWindow PressUpgrade", "click DialogBox YesButton", "click UpgradeWindow PressUpgrade", "click DialogBox YesButton");
		Assert.Equal (200, Wallet);
		Restart ();
		OpenUpgrades ();
		// At +30 Armor there is no next level: the cost is blank and pressing upgrade opens no
		// dialog.
		Assert.Equal ("+30 Armor", Text ("CurrentLevel"));
		Assert.Equal ("", Text ("NextLevelCost"));
		Run ("click UpgradeWindow PressUpgrade");
		Assert.False (Active ("DialogBox"));
	}
}
