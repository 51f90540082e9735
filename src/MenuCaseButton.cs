using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Case tile of the menu; a click prepares the opening of the case at that index.
/// </summary>
public class MenuCaseButton : MonoBehaviour {
	public int id;

	/// <summary>
	/// Registers the click here, since copies made by Instantiate carry no listeners added in code.
	/// </summary>
	public void setID(int id) {
		this.id = id;
		Button button = GetComponent<Button>();
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(() => {
			CaseManager.getInstance().setupOpening(this.id);
		});
	}
}
