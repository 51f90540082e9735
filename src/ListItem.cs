/*
 * Serializable title and id pair; CustomDropdownList uses only title.
 */
using UnityEngine;
using System;

[Serializable]
public class ListItem {

	public string title;
	public int id;
}
