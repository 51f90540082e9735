using UnityEngine;
using UnityEngine.UI;

/**
 * Komponent przedstawiający informacje o skinie i włączający inspekcje skina.
 */
public class SkinButton : MonoBehaviour {
	private Skin skin;

	private bool toTradeup = false;
	private bool toJackpot = false;

	public void registerClick() {
		GetComponent<Button>().onClick.AddListener(() => {
			inspect();
		});
	}

	public void inspect() {
		// A button whose skin is no longer in the inventory removes itself instead of opening the
		// inspector.
		if(Inventory.getInstance().containsSkin(skin)) {
			gameObject.transform.localScale = Vector3.one;
			LeanTween.cancel(gameObject); // przerwij event najechania myszy na przycisk, bo inaczej nie znajdzie inspektora
			gameObject.transform.GetChild(3).gameObject.SetActive(false); // ołówek musi zniknąć, bo wchodzimy do inspekcji
			StatsManager.getInstance().setTutorialCompleted();
			GameObject.Find("SkinInspect").GetComponent<WeaponInspect>().inspect(this);

			print("Jackpot: "+toJackpot+", contract: "+toTradeup);
		} else {
			print("Tego skina nie ma w inventory.");
			Destroy(gameObject);
		}
	}
	
	/**
	 * Ustawia skina.
	 */
	public void setSkin(Skin s) {
		this.skin = s;
	}
	
	/**
	 * Zwraca skina.
	 */
	public Skin getSkin() {
		return this.skin;
	}

	/**
	 * Ustawia do zamienienia na inny skin kontrakt skina.
	 */
	public void setToTradeup(bool b) {
		// A skin can be in only one of trade-up or jackpot; choosing trade-up clears the jackpot
		// flag and ribbon.
		if(toJackpot) {
			setToJackpot(false);
			setJackpotRibbon(false);
		}
		this.toTradeup = b;
	}

	/**
	 * Zwraca czy skin był dodany do kontraktu skina.
	 */
	public bool isToTradeup() {
		return this.toTradeup;
	}
	
	/**
	 * Ustawia do zamienienia na inny skin do jackpota.
	 */
	public void setToJackpot(bool b) {
		this.toJackpot = b;
	}
	
	/**
	 * Zwraca czy skin był dodany do jackpota.
	 */
	public bool isToJackpot() {
		return this.toJackpot;
	}

	/**
	 * Ustawia czy przez skin może zostać zaciągnięty Tag kontraktu.
	 */
	public void setContractRibbon(bool b) {
		// Sets the trade-up flag together with its ribbon, unlike setToTradeup.
		toTradeup = b;
		transform.GetChild(1).GetChild(0).gameObject.SetActive(b);
	}

	/**
	 * Ustawia czy przez skin może zostać zaciągnięty Tag jackpota.
	 */
	public void setJackpotRibbon(bool b) {
		toJackpot = b;
		transform.GetChild(1).GetChild(1).gameObject.SetActive(b);
	}
}
