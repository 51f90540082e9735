// Stand-in for the Reporter plug-in (the in-game log window): no window to draw, it keeps count of the log lines it has seen.
using UnityEngine;

public class Reporter : MonoBehaviour
{
	public int logCount;

	public void OnGUIDraw()
	{
		logCount = Engine.Output.Count;
	}
}
