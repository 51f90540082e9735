// Stand-in for the Reporter plug-in (the in-game log window): no window to draw.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public void OnGUIDraw()
	{
	}
}
