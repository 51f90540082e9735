/*
 * Builds a vertical list of bot panels under this object. Child 0 is a hidden template:
 * clearPanels removes every other child, and addBotPanel grows the container, clones the template
 * and fills in the bot's avatar, nick, one image per skin and its total skin value. Start must run
 * before addBotPanel, because it captures the template.
 */
using UnityEngine;
using UnityEngine.UI;

public class BotDisplay : MonoBehaviour 
{
	public GameObject panelExample;

	private void Start ()
	{
		panelExample = transform.GetChild(0).gameObject;
		panelExample.SetActive(false);
	}

	public void clearPanels ()
	{
		// Starts at 1 so the template at index 0 is kept.
		for(int i = 1; i < transform.childCount; i++)
			Destroy(transform.GetChild(i).gameObject);
	}

	public void addBotPanel(JackpotBot bot)
	{
		RectTransform rt = this.GetComponent<RectTransform>();
		rt.offsetMax = new Vector2(rt.offsetMax.x, 0);
		// With 4 children, -(4*130)+250 = -270, so the bottom offset becomes -270. With 1 child
		// the result, 120, is clipped to 0 by Min.
		float targetMin = Mathf.Min(0, -(transform.childCount*130) + 250);
		rt.offsetMin = new Vector2(rt.offsetMin.x, targetMin);
		print("Adding bot " + bot.getNick() + " to panel");
		GameObject panel = Instantiate(panelExample);
		panel.transform.SetParent(transform);
		// Index 1 puts the newest panel first, right after the template.
		panel.transform.SetSiblingIndex(1);
		panel.transform.localScale = Vector3.one;
		panel.transform.GetChild(0).GetComponent<Image>().sprite = bot.avatar; //avatar
		panel.transform.GetChild(1).GetComponent<Text>().text = bot.getNick(); // nick
		GameObject itemSkel = panel.transform.GetChild(2).GetChild(0).gameObject; // skel
		foreach(Skin skin in bot.skins)
		{
			GameObject itemPanel = Instantiate(itemSkel);
			itemPanel.transform.SetParent(panel.transform.GetChild(2));
			itemPanel.transform.localScale = Vector3.one;
			itemPanel.GetComponent<Image>().sprite = skin.getImage();
		}
		// The item template is hidden only after cloning, so just the skin copies show while the
		// template stays in the items row.
		itemSkel.SetActive(false);
		panel.transform.GetChild(3).GetComponent<Text>().text = CurrencyManager.getPrice(bot.getSkinsValue()) + CurrencyManager.getSign();// value
		panel.SetActive(true);
	}
}
