/// <summary>
/// Lazily created shared instance that gives the local system time through getTime.
/// </summary>
public class TimeManager {
	private static TimeManager instance = null;

	public static TimeManager getInstance() {
		if(instance == null) {
			instance = new TimeManager();
		}
		return instance;
	}

	public System.DateTime getTime() {
		return System.DateTime.Now;
	}
}
