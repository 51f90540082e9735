/*
 * Simulates a jackpot round in which generated bots, and optionally the player, deposit skins into
 * a 25-skin pool. While the player has not joined, FixedUpdate adds a bot about every 13 seconds,
 * sized from the shuffled countList; from 18 skins on it runs endPhase, which tops the pool up and
 * starts the draw. joinToPool adds the player's deposit as a bot, and fillBots generates the
 * remaining bots. Both paths end in startJackpot, which counts down, removes the player's skins
 * from the Inventory and hands bots to JackpotDraw. reset clears the round and seeds up to three
 * bots.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using System;

public class JackpotManager : MonoBehaviour {

	/// <summary>
	/// Skin target of the round: the circle shows skins out of it, joining is refused at it, and
	/// endPhase fills up to it.
	/// </summary>
	public readonly int poolSize = 25;
	public GameObject poolCircle;
	public GameObject playerPanel;
	public List<JackpotBot> bots = new List<JackpotBot>();
	public Text valueRange;
	public GameObject[] disabledGameobjects;
	
	private bool ready;
	/// <summary>
	/// Set once per round so FixedUpdate starts endPhase only once; reset clears it.
	/// </summary>
	private bool endingPhase;
	public bool joined;
	private SoundPlayer sounds;
	private Inventory eq;
	private JackpotBot playerBot;
	public bool dragonloreAdded;
	public float poolValue;

	/// <summary>
	/// Static copy of bots.Count, kept in step by addBot and reset.
	/// </summary>
	public static int botsCount;
	/// <summary>
	/// Seconds since the last bot step, reset to 0 each time a step runs in FixedUpdate.
	/// </summary>
	private float internalTimer;

	private readonly float minimalBetValue = 10;



	//Info o wejsciach dnia dzisiejszego , max to 60
	public static int todayJackpots;
	private static readonly string dailyJackpotsLabel = "todayJackpots";
	private static readonly string todayLabel = "today";
	public static readonly int jackpotDailyLimit = 60;

	//To ilosc wejsc nowych botow w zaleznosci od ilosci botow na serwerze (0,X)
	private List<int> countList = new List<int>() { 5, 5, 4, 3, 2 };

	/// <summary>
	/// Shown in the bet range label; in joinToPool a deposit above maximumBet - 100 (7400 at the
	/// default) unlocks an achievement.
	/// </summary>
	public static float maximumBet = 7500;

	private int wStreak, lStreak;
	public int loseStreak {
		get {
			return this.lStreak;
		}
		set {
			lStreak = value;
		}
	}
	public int winStreak {
		get {
			return this.wStreak;
		}
		set {
			wStreak = value;
		}
	}




	// Use this for initialization
	void Start () {
		ready = true;
		sounds = SoundPlayer.getInstance ();
		reset ();
	}

	/// <summary>
	/// Loads today's jackpot count when the stored date string equals today's date from
	/// TimeManager, and zeroes it on a new day. If no date was stored yet, todayJackpots keeps its
	/// current value. Today's date is always saved afterwards.
	/// </summary>
	public static void initDate() {
		var time = TimeManager.getInstance ();

		var myDate = time.getTime ();


		string myDateString = myDate.ToString("d-MMM-yyyy");
		print ("Today is " + myDateString);
		if (PlayerPrefs.HasKey (todayLabel)) {
			if (PlayerPrefs.GetString (todayLabel) == myDateString) {
				if (PlayerPrefs.HasKey (dailyJackpotsLabel)) {
					todayJackpots = PlayerPrefs.GetInt (dailyJackpotsLabel);
					print("Today jackpots: " + todayJackpots);
				} else
					todayJackpots = 0;
			} else {
				todayJackpots = 0;
				PlayerPrefs.SetInt(dailyJackpotsLabel,0);
			}
		}
		PlayerPrefs.SetString (todayLabel, myDateString);
		PlayerPrefs.Save ();
		
	}

	//Metoda tworzaca probe jackpota 
	void FixedUpdate() {
		if(gameObject.activeSelf && !joined && (internalTimer > 13)) {
			internalTimer = 0;
			// The next bot's skin count is the countList entry at index bots.Count; for example,
			// with two bots and a list of 5,3,4,2,5, the new bot gets 4 skins.
			if (getSkinsCount () < 18) {
				addBot (countList[getBotsCount()]);
			} else if (getSkinsCount () >= 18 && !endingPhase) {
				print("Jackpot: ending phase");
				endingPhase = true;
				StartCoroutine (endPhase ());
			}
		}
		internalTimer += Time.deltaTime;
	}

	public IEnumerator endPhase() {
		// The integer overload of Random.Range excludes the upper bound, so the wait is 3 to 5
		// seconds.
		yield return new WaitForSeconds (UnityEngine.Random.Range(3,6));
		// At exactly 19 skins a 5-skin bot brings the pool to 24; the top-up below then adds a
		// 1-skin bot.
		if (getSkinsCount () == 19) {
			addBot(5);
		}
		yield return new WaitForSeconds (1);
		// Tops the pool up to exactly 25 skins, then starts the draw with no extra bots. A player
		// who joined meanwhile has started the draw already (fillBots).
		if (getSkinsCount () < poolSize && !joined) {
			addBot (poolSize - getSkinsCount ());
			List<JackpotBot> emptyList = new List<JackpotBot>();
			StartCoroutine (startJackpot (emptyList));
		}
	}

	void OnEnable(){

		// A round left joined or in its ending phase is discarded when the panel reappears.
		if (joined || endingPhase) {
			reset();
		}

		eq = Inventory.getInstance ();

		showWindow (false);
		transform.GetChild (2).GetChild (1).GetChild (0).GetComponent<Text> ().text = eq.getJackpotList () . Count + "";
		transform.GetChild (2).GetChild (2).GetChild (0).GetComponent<Text> ().text = CurrencyManager.getPrice (eq.getJackpotDepositValue ()) + CurrencyManager.getSign ();
		valueRange.text = "Min: " + CurrencyManager.getPrice (minimalBetValue) + CurrencyManager.getSign () + "  Max: " + CurrencyManager.getPrice (maximumBet) + CurrencyManager.getSign ();

		transform.GetChild (1 ) . GetChild (0) . GetChild (0) . GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.SHOW_PLAYERS) + "(" + bots . Count + ")";

	}

	public void addBot() {
		JackpotBot newBot = GetComponent<BotCreator> ().generateBot ();
		addBot (newBot);
	}

	public void addBot(int items) {
		JackpotBot newBot = GetComponent<BotCreator> ().generateBot (items);
		addBot (newBot);
	}

	/// <summary>
	/// Every addition, including the player's own bot, refreshes the player count label, the bot
	/// panel and the circle, and plays a sound.
	/// </summary>
	public void addBot(JackpotBot bot) {
		bots.Add (bot);
		transform.GetChild (1 ) . GetChild (0) . GetChild (0) . GetComponent<Text>().text = Translator.getInstance().getTranslation(Strings.SHOW_PLAYERS) + "(" + bots . Count + ")";
		playerPanel.GetComponent<BotDisplay> ().addBotPanel (bot);
		updateCircle ();
		botsCount = bots . Count;
		sounds . playContract (1);

		// Once the player has joined, each arriving bot is announced and the player's chance is
		// recomputed against the larger pool.
		if (joined) {
			String text = Translator.getInstance().getTranslation(Strings.JACKPOT_JOIN_INFO).Replace("%",bot.getNick());
			InfoToast.showToast (text + " " + CurrencyManager.getPrice(bot.getSkinsValue()) + CurrencyManager.getSign(), 2);
			transform.GetChild (2).GetChild (3).GetChild (0).GetComponent<Text> ().text = getChanceForBot (playerBot) + "%";
		}

		// poolValue is a running sum for logging; getPoolValue recomputes the total from bots.
		poolValue += bot.getSkinsValue ();
		print ("Pool value is now " + poolValue);
		var show = GameObject.Find ("ShowPlayers");
		// The ShowPlayers object bounces to 1.25 scale and back over half a second, unless a
		// bounce is already running.
		if (!LeanTween.isTweening (show)) {
			LeanTween.scale (show, Vector2.one * 1.25f, 0.25f).setEase (LeanTweenType.easeOutBounce);
			LeanTween.scale (show, Vector2.one, 0.25f).setEase (LeanTweenType.easeOutBounce).setDelay (0.25f);
		}
		
	}

	//Funkcja zwracajaca wartosc procentowa do wygania w razie dolaczenia bota
	public float getChanceForBot(JackpotBot bot) {
		if (bots.Contains (bot)) {
			// Share of the pool in whole percent; for example, a bot worth 30 in a pool of 120
			// gives 25.
			float result = (bot.getSkinsValue () / getPoolValue() * 100);
			return Mathf.Round(result) * 100 / 100;
		} else
			return 0;
	}
	//Dodajemy losowe boty w zaleznosci od ilosci skinow
	public void fillBots() {
		// Generates bots of 2 to 4 skins until their total reaches the gap to 25, so the pool can
		// overshoot; for example, a gap of 7 filled by bots of 3, 3 and 2 gives 8.
		int toFill = poolSize - getSkinsCount();
		List<JackpotBot> botsToAdd = new List<JackpotBot> ();
		int skinsLeft = 0;
		while (toFill > skinsLeft) {
			int itemsDiff = toFill - skinsLeft;
			if(itemsDiff >4)
				itemsDiff = 4;

			JackpotBot newBot = GetComponent<BotCreator> ().generateBot (UnityEngine.Random.Range(2,4+1));
			skinsLeft += newBot.skins.Count;
			botsToAdd.Add(newBot);
		}

		StartCoroutine (startJackpot (botsToAdd));
	}

	/// <summary>
	/// Bots join 5 seconds apart, then a 2-second pause and a 10-second countdown follow before the
	/// draw tab opens.
	/// </summary>
	IEnumerator startJackpot(List<JackpotBot> botsToAdd) {
		yield return new WaitForSeconds(1);
		foreach (JackpotBot bot in botsToAdd) {
			yield return new WaitForSeconds (5);
			addBot (bot);
		}
		print ("Startowanie jackpota!");
		InfoToast.showToast (Translator.getInstance().getTranslation(Strings.JACKPOT_STARTING), 2);
		JackpotItemsQuery.Instance.downloadList ();
		yield return new WaitForSeconds(2);
		int i = 10;
		while (i > 0) {
			InfoToast.showToast(i + "", 1);
			i--;
			yield return new WaitForSeconds(1);
		}
		showWindow (false);
		// The player's deposited skins leave the inventory only here, just before the draw, and
		// the inventory is saved once after all removals.
		if (playerBot != null && joined ) {
			int removed = 0;
			foreach (Skin item in playerBot.skins) {
				removed++;
				eq.removeSkin (item, false);
			}
			eq.saveToFile();
			print ("Usunieto " + removed + " skinow");
		}

		GetComponent<BotCreator> ().resetReservedAvatars ();
		TabManager.getInstance ().openTab (TabManager.JACKPOT_DRAW);
		GameObject.Find ("roller").GetComponent<JackpotDraw> ().startDraw (bots);
	}
	
	public void reset() {
		bots.Clear ();
		botsCount = 0;
		poolValue = 0;
		playerBot = null;
		shuffleCountList ();
		
		playerPanel.GetComponent<BotDisplay>().clearPanels();
		foreach (GameObject item in disabledGameobjects) {
			item.SetActive(true);
		}
		joined = false;
		dragonloreAdded = false;
		endingPhase = false;
		
		updateCircle ();
		int i;
		// Random.Range(0,4) yields 0 to 3, so a fresh round starts with up to three bots.
		for(i = UnityEngine.Random.Range(0,4); i > 0; i--)
			addBot(countList[getBotsCount()]);
	}

	public float getPlayerBet() {
		if (playerBot != null)
			return playerBot.getSkinsValue ();
		return 0;
	}

	public JackpotBot getPlayerBot() {
		if (playerBot != null)
			return playerBot;
		return null;
	}

	/// <summary>
	/// Counts skins across all bots, including the player's bot.
	/// </summary>
	public int getSkinsCount() {
		int count = 0;
		foreach (JackpotBot bot in bots) {
			foreach(Skin skin in bot.skins) {
				count++;
			}
		}
		return count;
	}
	
	public float getPoolValue() {
		float value = 0;
		foreach(JackpotBot bot in bots) {
			value += bot.getSkinsValue();
		}
		return value;
	}
	
	public void changeDeposit() {
		eq.eqOpenedFromJackpot = true;
		TabManager.getInstance ().openTab (TabManager.INVENTORY);
	}

	public bool isNickAvailable(string nick) {
		foreach(JackpotBot bot in bots) {
			if(bot.getNick() == nick) {
				return false;
			}
		}
		return true;
	}

	public void joinToPool() {
		if (joined)
			return;
		if (getSkinsCount () >= poolSize) {
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_POOL_FULL),2);
			return;
		}
		List<Skin> list = eq.getJackpotList ();
		// A deposit of more than five skins is refused without a message.
		if (list.Count > 5)
			return;
		if (eq.getJackpotDepositValue () < minimalBetValue) {
			string text = CurrencyManager.getPrice(minimalBetValue) + CurrencyManager.getSign();
			InfoToast.showToast(Translator.getInstance().getTranslation(Strings.JACKPOT_DEPOSIT_TOO_CHEAP) + " " + text,2);
			return;
		}
		if (eq.getJackpotDepositValue () > maximumBet - 100) {
			GooglePlayWrapper.getInstance().unlockAchievement("ACHIEVEMENT_ID_PLACEHOLDER");
		}
		joined = true;

		JackpotBot player = new JackpotBot ();
		player.setNick (GooglePlayWrapper.getInstance().getNick());
		player.avatar = GooglePlayWrapper.getInstance().getAvatar();
		player.playerDeputy = true;
		foreach (Skin item in eq.getJackpotList()) {
			player.addSkin (item);
		}

		playerBot = player;
		addBot (player);

		foreach (GameObject item in disabledGameobjects) {
			item.SetActive(false);
		}

		// A player holding more than half of the pool sets the BotCreator flag before the filler
		// bots are generated.
		if (getChanceForBot (player) > 50)
			GetComponent<BotCreator> ().bigBotEnter = true;
		fillBots ();
		// The daily count is persisted at once so that initDate can restore it later the same day.
		todayJackpots++;
		PlayerPrefs.SetInt (dailyJackpotsLabel, todayJackpots);
		PlayerPrefs.Save ();
		StatsManager.getInstance ().jackpotEnter (player . getSkinsValue(), getChanceForBot(player));
	}
	
	public void showWindow(bool b) {
		transform.GetChild (4).GetChild(0).gameObject.SetActive (b);
		transform.GetChild (4).GetChild(1).gameObject.SetActive (b);
		if (b) {
			playerPanel.transform.parent.GetComponent<ScrollRect> ().verticalNormalizedPosition = 1f;
		}
	}

	public void updateCircle() {

		int val = getSkinsCount ();
		poolCircle.transform.GetChild (0).GetChild (0).GetComponent<Text> ().text = val + "/" + poolSize + " " + Translator.getInstance().getTranslation(Strings.SKINS);	
		poolCircle.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "~" + CurrencyManager.getPrice(getPoolValue()) + CurrencyManager.getSign();

		Image slider = poolCircle.transform.GetChild (0) . GetComponent<Image>();
		float newValue = (float) val / poolSize;
		// When the pool shrinks, as after a reset, the fill jumps to 0 so the tween always
		// animates upwards; for example, 10 skins gives a target of 0.4.
		if (slider.fillAmount > newValue)
			slider.fillAmount = 0;
		LeanTween.value (
			gameObject, 
			slider.fillAmount,
			newValue,
			1f).setEase(LeanTweenType.easeInOutBounce).setOnUpdate((float a) => {
				slider.fillAmount = a;
			}).setOnComplete ( () => {
				});



		
	}

	public void updatePrice(float value) {

		

		poolCircle.transform.GetChild (0).GetChild (1).GetComponent<Text> ().text = "~" + CurrencyManager.getPrice(value) + CurrencyManager.getSign();
	}

	public int getBotsCount() {
		return bots.Count;
	}

	/// <summary>
	/// Fisher–Yates shuffle of the per-bot skin counts, printed afterwards for debugging.
	/// </summary>
	public void shuffleCountList() {
		System.Random rng = new System.Random();  
		int n = countList.Count;  
		while (n > 1) {  
			n--;  
			int k = rng.Next(n + 1);
			int value = countList[k];  
			countList[k] = countList[n];  
			countList[n] = value;  
		}

		string text = string . Empty;
		foreach (int i in countList) {
			text += i + ",";
		}
		print (text);
	}

}
