/// <summary>
/// Unlocks the achievements that drops and contracts earn.
/// </summary>
public class AchievementsManager {
	/// <summary>
	/// Created on the first getInstance call and shared by every later caller.
	/// </summary>
	private static AchievementsManager instance = null;

	public static AchievementsManager getInstance() {
		if(instance == null) {
			instance = new AchievementsManager();
		}
		return instance;
	}

	public void reportDrop(Skin skin) {
		GooglePlayWrapper play = GooglePlayWrapper.getInstance();
		// One skin has one rarity, so gold and red exclude each other, but the StatTrak check
		// below is separate: a StatTrak red drop unlocks two achievements.
		if(skin.getSkinRarity() == SkinRarity.GOLD) {
			play.unlockAchievement("ACHIEVEMENT_ID_KNIFE_DROP");
		} else if(skin.getSkinRarity() == SkinRarity.RED) {
			play.unlockAchievement("ACHIEVEMENT_ID_RED_DROP");
		}
		if(skin.isStatTrak()) {
			play.unlockAchievement("ACHIEVEMENT_ID_STATTRAK_DROP");
		}
	}

	/// <summary>
	/// rarity is the rarity the contract gave.
	/// </summary>
	public void reportContract(SkinRarity rarity, bool stattrak) {
		GooglePlayWrapper play = GooglePlayWrapper.getInstance();
		// Sent on every contract report, so if GooglePlayWrapper skipped it while signed out, a
		// later contract sends it again.
		play.unlockAchievement("ACHIEVEMENT_ID_FIRST_CONTRACT");
		if(rarity == SkinRarity.RED) {
			play.unlockAchievement("ACHIEVEMENT_ID_RED_CONTRACT");
		}
	}
}
