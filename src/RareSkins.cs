using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Euro prices of expensive skins that the market query often fails to give, also used for rich
/// jackpot bots.
/// </summary>
public class RareSkins {
	private static List<Skin> skins = new List<Skin>();

	/// <summary>
	/// Called by both AppManager and CaseManager; the list is filled only once.
	/// </summary>
	public static void initList() {
		if(skins.Count > 0) return;
		add("AWP", "Dragon Lore", SkinRarity.RED, SkinCondition.FACTORY_NEW, "cobblestone", 2950f);
		add("AWP", "Dragon Lore", SkinRarity.RED, SkinCondition.FIELD_TESTED, "cobblestone", 1150f);
		add("AWP", "Medusa", SkinRarity.RED, SkinCondition.FACTORY_NEW, "mysteryCase", 1900f);
		add("AWP", "Medusa", SkinRarity.RED, SkinCondition.FIELD_TESTED, "mysteryCase", 620f);
		add("M4A4", "Howl", SkinRarity.RED, SkinCondition.FACTORY_NEW, string.Empty, 1350f);
		add("M4A4", "Howl", SkinRarity.RED, SkinCondition.FIELD_TESTED, string.Empty, 520f);
		add("AK-47", "Fire Serpent", SkinRarity.RED, SkinCondition.FACTORY_NEW, "bravo", 650f);
		add("Karambit", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 520f);
		add("Karambit", "Doppler", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 410f);
		add("Karambit", "Marble Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 530f);
		add("Karambit", "Crimson Web", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 1500f);
		add("Karambit", "Crimson Web", SkinRarity.GOLD, SkinCondition.MINIMAL_WEAR, string.Empty, 600f);
		add("Butterfly Knife", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 700f);
		add("M9 Bayonet", "Crimson Web", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 1300f);
		add("M9 Bayonet", "Crimson Web", SkinRarity.GOLD, SkinCondition.MINIMAL_WEAR, string.Empty, 450f);
		add("M9 Bayonet", "Fade", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 400f);
		add("Bayonet", "Crimson Web", SkinRarity.GOLD, SkinCondition.FACTORY_NEW, string.Empty, 700f);
	}

	private static void add(string weapon, string skinName, SkinRarity rarity, SkinCondition con, string caseName, float price) {
		skins.Add(new Skin(weapon, skinName, rarity, con, false, false, caseName, price));
	}

	/// <summary>
	/// A new Factory New copy.
	/// </summary>
	public static Skin getDragonLore() {
		initList();
		return new Skin(skins[0]);
	}

	public static Skin getRandomExpensiveSkin() {
		initList();
		return new Skin(skins[Random.Range(0, skins.Count)]);
	}

	/// <summary>
	/// The listed price of the same weapon and skin in the same condition, else of the same weapon
	/// and skin in another condition, else 0.
	/// </summary>
	public static float tryToGetPrice(Skin skin) {
		initList();
		float price = 0f;
		foreach(Skin s in skins) {
			if(s.getWeapon() == skin.getWeapon() && s.getSkinName() == skin.getSkinName()) {
				if(s.getCondition() == skin.getCondition()) {
					return s.getPrice();
				}
				if(price == 0f) {
					price = s.getPrice();
				}
			}
		}
		return price;
	}
}
