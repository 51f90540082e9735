/*
 * Builds and runs the case-opening roll. startOpening fills a strip with 35 cloned item frames,
 * each holding a randomly drawn skin, and makes the entry at index 31 the awarded drop. It then
 * slides the strip with LeanTween and schedules end ten seconds later. Entries come from the
 * per-package souvenir tables, the mystery table or the generic rarity table. Only the drop gets a
 * rolled condition, a StatTrak flag and a souvenir flag. end clears the clones and passes the drop
 * and the case to CaseManager, so it relies on the fields that startOpening set.
 */
using UnityEngine;
using UnityEngine.UI;

/**
 * Komponent rolki na ekranie otwierania skrzynki.
 */
public class OpeningManager : MonoBehaviour {
	/// <summary>
	/// Template frame. It is switched on only while the clones are made and switched off
	/// afterwards, so every clone starts out active.
	/// </summary>
	public GameObject pattern;
	/// <summary>
	/// Skin awarded by the current roll. It is built from entry 31 and read by end.
	/// </summary>
	private Skin dropped;

	private Case selectedCase;
	private KnivesManager knivesManager;

	void Start () {
	
	}
	
	/**
	 * Rozpoczêcie animacji/rolki otwierania skrzynki.
	 */
	public void startOpening(Case cs) {

		// The knife manager is cached here because the knife draws, including the one in
		// randomMystery, use this field.
		knivesManager = KnivesManager.getInstance();
		selectedCase = cs;

		pattern.SetActive(true);
		// Entries are indexed from 0, and index 31 is the one awarded.
		for(int i=0; i<35; i++) {
		
			Skin s = null;
			bool statTrak = false;
			// Each souvenir package has its own table. Dust2 shares the Overpass table and Nuke
			// shares the Mirage table.
			if(cs.souvenir) {
				if(cs.shortName == "cobblestone") {
					s = randomCobblestone(cs);
				} else if(cs.shortName == "overpass") {
					s = randomOverpass(cs);
				} else if(cs.shortName == "cache") {
					s = randomCache(cs);
				} else if(cs.shortName == "mirage") {
					s = randomMirage(cs);
				} else if(cs.shortName == "dust2") {
					s = randomOverpass(cs);
				} else if(cs.shortName == "nuke") {
					s = randomMirage(cs);
				}
			
			} else if(cs.shortName == "mysteryCase") {
				s = randomMystery(cs);
			} else {
				// losowanie wg rarity
				float r = Random.value*100;
				// A knife can appear only in the first 20 entries or in the awarded slot. At other
				// indices a roll below 0.55 falls through to the red branch, so those entries are
				// red 1.65% of the time.
				if(r < 0.55f && (i < 20 || i == 31)) {
					// złoto
					s = knivesManager.getRandomKnifeByType(cs.knifeType);
				} else if(r < 1.65f) {
					// czerwony
					s = cs.getSkinByRarity(SkinRarity.RED);
				} else if(r < 4.95f) {
					// różowy
					s = cs.getSkinByRarity(SkinRarity.PINK);
				} else if(r < 23.65f) {
					// purple
					s = cs.getSkinByRarity(SkinRarity.VIOLET);
				} else {
					// blue
					s =  cs.getSkinByRarity(SkinRarity.BLUE);
				}
				
				// StatTrak
				float r2 = Random.value*100;
				// 9% StatTrak chance. This is rolled only for ordinary cases, not for souvenir or
				// mystery draws.
				if(r2 < 9f) {
					statTrak = true;
				}
			}

			GameObject skinEntry = Instantiate(pattern);
			skinEntry.transform.SetParent(transform.GetChild(0).GetChild(0));
			skinEntry.name = "skin_"+i;
			ItemFrame frame = skinEntry.GetComponent<ItemFrame>();

			// Knife entries show the case's hidden name and icon, so the actual knife is not
			// revealed in the strip.
			if(s.getSkinRarity() == SkinRarity.GOLD) {
				frame.setName(knivesManager.getHiddenName(cs.knifeType));
				frame.setLore(string.Empty);
				frame.setIcon(knivesManager.getHiddenIcon(cs.knifeType));
			} else {
				string displayName = s.getWeapon();
				if(statTrak) displayName = "StatTrak™ "+displayName;
				frame.setName(displayName);
				frame.setLore(s.getSkinName());
				frame.setIcon(s.getImage());

			}


			frame.setHolder(CaseManager.getInstance().getHolder(s.getSkinRarity()));
			skinEntry.transform.localScale = Vector3.one;

			if(i == 31) {
				// The drop is a new Skin built from s, so the condition and flags set below go on
				// that object.
				dropped = new Skin(s);
				dropped.setCondition(getRandomCondition());
				dropped.setStatTrak(statTrak);
				dropped.setSouvenir(cs.souvenir);

				// Only the awarded frame gets the Souvenir prefix.
				if(cs.souvenir) {
					frame.setName("Souvenir "+s.getWeapon());
				}
				
			}

			// The shadow components are turned off on entries 0 to 27 and left on for entries 28
			// and above.
			if(i < 28) {
				Shadow[] shadows = skinEntry.GetComponentsInChildren<Shadow>(true);
				foreach(Shadow sh in shadows) {
					sh.enabled = false;
				}
			}
		}

		print("dropped: "+dropped.toInfoString());

		pattern.SetActive(false);

		int targetX = Random.Range(-1100, -1300);

		RectTransform rect = transform.GetChild(0).GetChild(0).gameObject.GetComponent<RectTransform>();
		// The strip starts at x = 5250 and eases out toward targetX over 9 seconds.
		rect.anchoredPosition = new Vector2(5250, 0f);

		SoundPlayer.getInstance().playOpening();

		LeanTween.move(rect, new Vector3(targetX, 0f, 0f), 9f).setEase(LeanTweenType.easeOutQuad);
		// end fires one second after the 9-second move finishes.
		LeanTween.delayedCall(10f, end);
	}

	/**
	 * Zakończenie animacji otwierania, usunięcie niepotrzebnych obiektów i pokazanie wyników.
	 */
	private void end() {

		Transform rollPanel = transform.GetChild(0).GetChild(0);
		// The loop starts at index 1, so the panel's first child is kept and every later child is
		// destroyed.
		for(int i=1; i<rollPanel.childCount; i++) {
			Destroy(rollPanel.GetChild(i).gameObject);
		}
		
		CaseManager.getInstance().showResult(dropped, selectedCase);
	}

	/**
	 * Losowanie stanu skina na podstawie prawdodpowobieństwa.
	 */
	private SkinCondition getRandomCondition() {
		// Condition odds are factory new 12%, battle-scarred 12%, well-worn 18%, minimal wear 24%
		// and field-tested 34%.
		float r = Random.value*100f;
		if(r < 12f) {
			return SkinCondition.FACTORY_NEW;
		} else if(r < 24f) {
			return SkinCondition.BATTLE_SCARRED;
		} else if(r < 42f) {
			return SkinCondition.WELL_WORN;
		} else if(r < 66f) {
			return SkinCondition.MINIMAL_WEAR;
		} else {
			return SkinCondition.FIELD_TESTED;
		}
	}

	/**
	 * Losowanie skina z pakunku Cobblestone Souvenir
	 */
	Skin randomCobblestone(Case cs) {
		// Odds are red 0.15%, pink 0.85%, violet 4%, blue 5.1%, light blue 12.6% and white 77.3%.
		// Every result is marked as a souvenir.
		float random = Random.value*100;
		Skin s = null;

		if(random < 0.15f) {
			s = cs.getSkinByRarity(SkinRarity.RED);
		} else if(random < 1f) {
			s = cs.getSkinByRarity(SkinRarity.PINK);
		} else if(random < 5f) {
			s = cs.getSkinByRarity(SkinRarity.VIOLET);
		} else if(random < 10.1f) {
			s = cs.getSkinByRarity(SkinRarity.BLUE);
		} else if(random < 22.7f) {
			s = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
		} else {
			s = cs.getSkinByRarity(SkinRarity.WHITE);
		}

		s.setSouvenir(true);
		return s;
	}

	/**
	 * Losowanie skina z pakunku Overpass lub Dust 2 Souvenir
	 */
	Skin randomOverpass(Case cs) {
		// Odds are pink 1.3%, violet 4.1%, blue 4.7%, light blue 12.6% and white 77.3%.
		float random = Random.value*100;
		Skin s = null;
		
		if(random < 1.3f) {
			s = cs.getSkinByRarity(SkinRarity.PINK);
		} else if(random < 5.4f) {
			s = cs.getSkinByRarity(SkinRarity.VIOLET);
		} else if(random < 10.1f) {
			s = cs.getSkinByRarity(SkinRarity.BLUE);
		} else if(random < 22.7f) {
			s = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
		} else {
			s = cs.getSkinByRarity(SkinRarity.WHITE);
		}
		
		s.setSouvenir(true);
		return s;
	}

	/**
	 * Losowanie skina z pakunku Cache Souvenir
	 */
	Skin randomCache(Case cs) {
		// Odds are violet 4%, blue 20% and light blue 76%. There is no white band.
		float random = Random.value*100;
		Skin s = null;
		
		if(random < 4f) {
			s = cs.getSkinByRarity(SkinRarity.VIOLET);
		} else if(random < 24f) {
			s = cs.getSkinByRarity(SkinRarity.BLUE);
		} else {
			s = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
		}
		
		s.setSouvenir(true);
		return s;
	}

	/**
	 * Losowanie skina z pakunku Mirage lub Nuke Souvenir
	 */
	Skin randomMirage(Case cs) {
		// Odds are violet 4%, blue 6%, light blue 13% and white 77%.
		float random = Random.value*100;
		Skin s = null;
		
		if(random < 4f) {
			s = cs.getSkinByRarity(SkinRarity.VIOLET);
		} else if(random < 10f) {
			s = cs.getSkinByRarity(SkinRarity.BLUE);
		} else if(random < 23f) {
			s = cs.getSkinByRarity(SkinRarity.LIGHT_BLUE);
		} else {
			s = cs.getSkinByRarity(SkinRarity.WHITE);
		}
		
		s.setSouvenir(true);
		return s;
	}

	/**
	 * Losowanie skina z tajemniczej skrzynki
	 */
	Skin randomMystery(Case cs) {
		// Odds are knife 0.7%, red 1.4%, pink 3.9%, violet 20% and blue 74%. Unlike the souvenir
		// tables, this one does not set the souvenir flag.
		float random = Random.value*100;
		Skin s = null;
		
		if(random < 0.7f) {
			s = knivesManager.getRandomKnifeByType(cs.knifeType);
		} else if(random < 2.1f) {
			s = cs.getSkinByRarity(SkinRarity.RED);
		} else if(random < 6f) {
			s = cs.getSkinByRarity(SkinRarity.PINK);
		} else if(random < 26f) {
			s = cs.getSkinByRarity(SkinRarity.VIOLET);
		} else {
			s = cs.getSkinByRarity(SkinRarity.BLUE);
		}
		return s;
	}
}
