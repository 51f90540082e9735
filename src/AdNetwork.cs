/// <summary>
/// The two advertising networks, AdMob and Facebook, as choosable values.
/// </summary>
public enum AdNetwork {
	ADMOB, FACEBOOK
}
