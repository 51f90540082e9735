using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

/// <summary>
/// Builds a dropdown at Start by cloning the first entry of the panel (child 2) once per item and
/// wiring each clone's first EventTrigger entry to OnItemClicked; the template is then destroyed
/// and the panel hidden. A click hides the panel, shows the chosen title in the header text and
/// passes it to the item filter, the translator or the currency manager, whichever flag is checked
/// first.
/// </summary>
public class CustomDropdownList : MonoBehaviour {

	public ListItem[] items;
	private GameObject panel;

	[Space(12)]
	[Header ("Dropdown function")]
	public bool filter;
	public bool lang;
	public bool currency;
	public Filter filterType;

	// Use this for initialization
	void Start () {


		panel = transform.GetChild (2).gameObject;
		GameObject original = panel.transform . GetChild (0) . gameObject;
		int count = 0;
		foreach(ListItem item in items) {
			GameObject panelItem = Instantiate(original);
			panelItem.transform.SetParent (transform . GetChild(2));
			panelItem.transform.GetChild (0) . GetComponent<Text>().text = item.title;
			panelItem.transform.localScale = Vector3.one;
			// The index is copied on each pass so every lambda keeps its own value; capturing
			// count directly would give all items the final count.
			int index = count;
			
			EventTrigger touch = panelItem.GetComponent<EventTrigger>();
			touch.delegates [0].callback.RemoveAllListeners();
			touch.delegates[0].callback.AddListener(eventdata => { OnItemClicked(index); });
			
			count++;
		}
		
		
		
		Destroy (original);
		displayPanel (false);
	}

	void OnDisable() {
		// panel is null until Start runs, and OnDisable can come before that.
		if(panel != null) {
			displayPanel (false);
		}
	}

	public void displayPanel(bool b) {
		panel.SetActive (b);
	}

	public void displayPanel() {
		print ("button clicked");
		if (panel.activeSelf) {
			panel.SetActive(false);
		} else
			panel.SetActive (true);
	}

	void OnItemClicked(int i) {
		Debug.Log("item " + i + " clicked");
		displayPanel (false);
		transform.GetChild (0).GetChild (0) . GetComponent<Text>().text = items[i].title;
		if (filter) {
			ItemsFilter.getInstance().addFilter(filterType, items[i].title);
		} else if (lang) {
			Translator.getInstance().setLanguage(items[i].title);
		} else if (currency) {
			CurrencyManager.setCurrency (items[i].title);
		}

	}
}
