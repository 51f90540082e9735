/*
 * Runs the inspect window for one inventory skin. inspect fills the window's texts and buttons
 * from the chosen SkinButton and opens it, and the button handlers then act on that remembered
 * button. Adding to the jackpot clears the tradeup, and adding to the tradeup drops the skin from
 * the jackpot. Removal asks for confirmation first, and a price check runs in the background while
 * the price button stays disabled. Parts are reached by child index under window, so reordering
 * its children breaks these paths.
 */
using UnityEngine;
using UnityEngine.UI;
using PoqXert.MessageBox;
using System;

public class WeaponInspect : MonoBehaviour
{
	public GameObject window;
	public GameObject background;
	public GameObject loadingCircle;
	SoundPlayer player;
	Translator translator;
	Inventory inventory;
	PriceCheck priceCheck;
	SkinButton inspected;
	Button priceButton;
	/// <summary>
	/// Seconds since the last price-button check; FixedUpdate resets it once it passes one.
	/// </summary>
	float delay;

	void Start()
	{
		player = SoundPlayer.getInstance();
		translator = Translator.getInstance();
		inventory = Inventory.getInstance();
		priceCheck = PriceCheck.getInstance();

		priceButton = window.transform.GetChild(3).GetChild(1).GetComponent<Button>();
	}

	void FixedUpdate()
	{
		// Inside FixedUpdate, deltaTime is the fixed step, so this adds up to about one check per
		// second.
		delay += Time.deltaTime;
		if(delay > 1)
		{
			if(gameObject.activeSelf)
				checkPriceButton();
			delay = 0;
		}
	}

	public void inspect(SkinButton skinbutton)
	{
		Skin skin = skinbutton.getSkin();
		
		// Kept for the handlers below, which all act on the last inspected button.
		inspected = skinbutton;

		window.transform.GetChild(1).GetComponent<ItemFrame>().setSkin(skin);
		window.transform.GetChild(2).GetChild(1).GetComponent<Text>().text = WeaponUtils.getWeaponType(skin.getWeapon());
		// Reassigned on each inspect to the circle under the price text, replacing whatever the
		// field held.
		loadingCircle = window.transform.GetChild(2).GetChild(9).GetChild(0).gameObject;

		loadingCircle.SetActive(false);

		window.transform.GetChild(2).GetChild(3).GetComponent<Text>().text = Translator.getInstance().getTranslatedCondition(skin.getCondition());
		window.transform.GetChild(2).GetChild(5).GetComponent<Text>().text = skin.getDropDate();
		window.transform.GetChild(2).GetChild(7).GetComponent<Text>().text = StringUtils.firstUpper(skin.getCaseName());
		setPrice(skin.getPrice());

		if(skinbutton.isToTradeup())
			window.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.TRADEUP_REMOVE);
		else
			window.transform.GetChild(3).GetChild(0).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.TRADEUP_ADD);
		
		if(inventory.isInJackpotList(skin))
			window.transform.GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.JACKPOT_REMOVE);
		else
			window.transform.GetChild(3).GetChild(3).GetChild(0).GetComponent<Text>().text = translator.getTranslation(Strings.JACKPOT_ADD);

		window.transform.GetChild(4).gameObject.SetActive(skin.isFromJackpot());

		checkPriceButton();

		// This path starts from this component's own transform, not from window; the object is
		// hidden for GOLD and RED skins.
		if(skin.getSkinRarity() == SkinRarity.GOLD || skin.getSkinRarity() == SkinRarity.RED)
			transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(false);
		else
			transform.GetChild(1).GetChild(3).GetChild(0).gameObject.SetActive(true);

		window.SetActive(true);
		background.SetActive(true);

		player.playClick();

		closeFilters();
	}

	public void checkPriceButton()
	{
		// Changes the button only when it disagrees with priceCheck, so repeated calls do nothing;
		// the circle is hidden when a check ends.
		if(priceCheck.isRunning() && priceButton.interactable == true)
		{
			priceButton.interactable = false;
			print("setting to false");
		}
		else if(!priceCheck.isRunning() && priceButton.interactable == false)
		{
			priceButton.interactable = true;
			print("setting to false");
			loadingCircle.SetActive(false);
		}
	}

	public void closeFilters()
	{
		GameObject filters = GameObject.Find("filters");

		if(filters != null)
		{
			CustomDropdownList[] dropdowns = filters.transform.GetComponentsInChildren<CustomDropdownList>();
			foreach(CustomDropdownList dropdown in dropdowns)
			{
				dropdown.displayPanel(false);
			}
		}
	}

	public void addToJackpot()
	{
		Skin skin = inspected.getSkin();

		// The cases run in order: a skin already listed is removed; one that would push the
		// deposit past JackpotManager.maximumBet is refused; a priced skin joins if fewer than
		// five are listed; otherwise a toast says why. With a deposit of 40, a skin worth 15 and a
		// maximum of 50, the total of 55 exceeds 50 and the skin is refused.
		if(inventory.isInJackpotList(skin))
		{
			inspected.setJackpotRibbon(false);
			inventory.removeFromJackpotList(skin);
			close();
		}

		else if(skin.getPrice() + Inventory.getInstance().getJackpotDepositValue() > JackpotManager.maximumBet)
		{
			InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_MAXIMUM_INFO)+" "+CurrencyManager.getPrice(JackpotManager.maximumBet)+CurrencyManager.getSign(), 3.0f);
			close();
		}

		else if(skin.getPrice() > 0 && inventory.getJackpotList().Count < 5)
		{
			// Every tradeup entry is cleared before the deposit is added.
			TradeupManager.getInstance().clearAll(false);
			inventory.addToJackpotList(skin);
			InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_DEPOSIT_ADDED), 2.0f);
			close();
			inspected.setJackpotRibbon(true);
		}
		else
		{
			if(skin.getPrice() <= 0)
			{				
				InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_REJECT_INFO), 2.0f);
				close();
			}
			else
			{
				InfoToast.showToast(translator.getTranslation(Strings.JACKPOT_LIST_FULL), 2.0f);
				close();
			}
		}
	}

	public void close()
	{		
		window.SetActive(false);
		background.SetActive(false);
	}

	public void removeSkin()
	{
		MsgBox.Show(0,
			translator.getTranslation(Strings.REMOVE_CONFIRM),
			translator.getTranslation(Strings.WARNING),
			MsgBoxButtons.YES_NO,
			MsgBoxStyle.Warning,
			removalConfirm,
			true,
			translator.getTranslation(Strings.REMOVE),
			translator.getTranslation(Strings.CANCEL)
			);
	}

	public void checkPrices()
	{
		priceButton.interactable = false;
		// The button is enabled again only through checkPriceButton, once priceCheck stops
		// running.
		priceCheck.asyncCheck(inspected.getSkin(), priceChanged, null);
		loadingCircle.SetActive(true);
	}

	public void priceChanged(float price)
	{
		loadingCircle.SetActive(false);
		print("Got price callback: "+price);
		// A zero or negative price leaves the shown price and the saved inventory unchanged.
		if (price > 0)
		{
			setPrice(price);
			Inventory.getInstance().saveToFile();
		}
			
	}

	public void setPrice(float price)
	{
		window.transform.GetChild(2).GetChild(9).GetComponent<Text>().text = CurrencyManager.getPrice(price)+" "+CurrencyManager.getSign();
	}

	public void tradeup()
	{
		if(Inventory.getInstance().isInJackpotList(inspected.getSkin()))
		{
			Inventory.getInstance().removeFromJackpotList(inspected.getSkin());
			inspected.setJackpotRibbon(false);
		}
		TradeupManager.getInstance().addSkin(inspected);
	}

	public void removalConfirm(int id, DialogResult btn)
	{
		MsgBox.Close();
		switch (btn)
		{
		case DialogResult.YES:
			Inventory.getInstance().removeSkin(inspected.getSkin());
			// Destroy takes effect at the end of the frame, so inspected can still be used for the
			// tradeup removal below.
			Destroy(inspected.gameObject);
			TradeupManager.getInstance().removeSkin(inspected);
			inspected = null;
			close();
			break;
		case DialogResult.NO:
			break;
		}
	}
}
