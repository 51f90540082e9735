/*
 * Clones the first child once per case from the list that CaseManager.Start fills, so that must
 * run first. It then removes the template and sizes the container.
 */
using UnityEngine;
using UnityEngine.UI;

public class CaseSupplier : MonoBehaviour {
    public GameObject specialBadge;
	void Start () {
		Case[] cases = CaseManager.getInstance().cases.ToArray();
        
        GameObject prefab = transform.GetChild(0).gameObject;
		for(int i = 0; i < cases.Length; i++){
			GameObject c = Instantiate(prefab);
			c.transform.SetParent(gameObject.transform);
			c.name = "case_"+cases[i].name;
            
            ItemFrame frame = c.GetComponent<ItemFrame> ();
            frame.setIcon (cases [i].image);
            frame.setName (cases[i].name);
            c.GetComponent<MenuCaseButton>().setID(i);
			c.transform.localScale = Vector3.one;
			if(cases[i].shortName == "mysteryCase"){
				c.transform.GetChild(3).gameObject.SetActive(true);
				frame.setHolder(CaseManager.getInstance().getHolder(SkinRarity.GOLD));
			}
        }
		Destroy(prefab);
		
		// Rows of four beyond the first four: 25 cases give ceil(21/4) = 6 rows and a bottom
		// offset of -6*205+250 = -980.
		int lines = Mathf.CeilToInt((cases.Length-4)/4f);
		RectTransform rt = GetComponent<RectTransform> ();
		rt.offsetMax = new Vector2 (rt.offsetMax.x, 0);
		rt.offsetMin = new Vector2 (rt.offsetMin.x, ((-1)*(lines)*205)+250);
    }
}
