using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Mystery case panel of the MYSTERY tab. Children: 0 the case tile (ItemFrame), 1 the owned count
/// Text, 2 the open Button, 3 the "get more" panel (video and pack buttons).
/// </summary>
public class MysteryOpeningPrepare : MonoBehaviour {
	/// <summary>
	/// A free mystery case every that many openings (StatsManager.addCaseOpened).
	/// </summary>
	public static int freeMysteryDelay = 10;
	private static readonly string casesLabel = "mystery_cases";
	private Case cs;

	/// <summary>
	/// Works while the tab is closed.
	/// </summary>
	public static MysteryOpeningPrepare getInstance() {
		return TabManager.getInstance().mystery_opening_prepare.GetComponentInChildren<MysteryOpeningPrepare>(true);
	}

	private static int getOwned() {
		return PlayerPrefs.GetInt(casesLabel, 0);
	}

	private static void addCases(int count) {
		PlayerPrefs.SetInt(casesLabel, getOwned() + count);
		PlayerPrefs.Save();
	}

	public static void addAdditionalCase() {
		addCases(1);
		print("Free mystery case added, owned: " + getOwned());
	}

	public void setupTab(Case cs) {
		this.cs = cs;
		cs.createList();
		ItemFrame frame = transform.GetChild(0).GetComponent<ItemFrame>();
		frame.setIcon(cs.image);
		frame.setName(cs.name);
		updateCount();
		Button open = transform.GetChild(2).GetComponent<Button>();
		open.onClick.RemoveAllListeners();
		open.onClick.AddListener(() => {
			startOpening();
		});
		closePanel();
	}

	/// <summary>
	/// Uses one owned case and starts the roll as OpeningPrepare does; without cases it offers more.
	/// </summary>
	public void startOpening() {
		if(getOwned() < 1) {
			transform.GetChild(3).gameObject.SetActive(true);
			return;
		}
		addCases(-1);
		updateCount();
		StatsManager.getInstance().addCaseOpened(cs);
		TabManager.getInstance().openTab(TabManager.OPENING);
		GameObject.Find("roller").GetComponent<OpeningManager>().startOpening(cs);
	}

	private void updateCount() {
		transform.GetChild(1).GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.MYSTERY_CASES_OWNED).Replace("%", getOwned() + "");
	}

	/// <summary>
	/// A bought pack.
	/// </summary>
	public void casesReedem(int count) {
		addCases(count);
		updateCount();
		closePanel();
		InfoToast.showToast(Translator.getInstance().getTranslation(Strings.MYSTERY_CASES_ADDED).Replace("%", count + ""), 2);
	}

	/// <summary>
	/// A rewarded video was watched.
	/// </summary>
	public void reward() {
		casesReedem(1);
	}

	public void onStart() {
		print("Rewarded video started");
		closePanel();
	}

	public void closePanel() {
		transform.GetChild(3).gameObject.SetActive(false);
	}

	/// <summary>
	/// After the player agreed to reminders.
	/// </summary>
	public void showNotification() {
		if(StatsManager.getInstance().getNotifications()) {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.MYSTERY_CASES_OWNED).Replace("%", getOwned() + ""), 3);
		}
	}

	public void showVideo() {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidAdsManager.getInstance().showRewardedVideo();
		} else {
			print("Rewarded videos are shown on Android only");
		}
	}

	/// <summary>
	/// count is 10, 30 or 100.
	/// </summary>
	public void buyPack(int count) {
		IAPManager.getInstance().buyProduct(count == 100 ? IAPType.MYSTERY100 : count == 30 ? IAPType.MYSTERY30 : IAPType.MYSTERY10);
	}
}
