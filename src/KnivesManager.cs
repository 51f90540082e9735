using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds the knife sets (set in the inspector) and draws the knife a case can give.
/// </summary>
public class KnivesManager : MonoBehaviour {
	public List<KnifeSet> knives = new List<KnifeSet>();
	public Sprite hiddenIcon;

	void Start() {
		foreach(KnifeSet set in knives) {
			set.createList();
		}
	}

	public static KnivesManager getInstance() {
		return GameObject.Find("GameManager").GetComponent<KnivesManager>();
	}

	/// <summary>
	/// NORMAL draws a finish of a random classic knife, NORMAL_CHROMA a chroma finish of one; the
	/// other types draw from the set of that type.
	/// </summary>
	public Skin getRandomKnifeByType(KnifeType type) {
		if(type == KnifeType.NORMAL || type == KnifeType.NORMAL_CHROMA) {
			List<KnifeSet> normal = knives.FindAll(k => k.type == KnifeType.NORMAL);
			KnifeSet set = normal[Random.Range(0, normal.Count)];
			return type == KnifeType.NORMAL_CHROMA ? set.getRandomKnife(true) : set.getRandomKnife();
		}
		return knives.Find(k => k.type == type).getRandomKnife();
	}

	/// <summary>
	/// The roll and the preview hide which knife it is.
	/// </summary>
	public string getHiddenName(KnifeType type) {
		return "★ Rare Special Item";
	}

	public Sprite getHiddenIcon(KnifeType type) {
		return hiddenIcon;
	}
}
