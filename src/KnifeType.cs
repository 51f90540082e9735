/// <summary>
/// Knife pool of a case. NORMAL and NORMAL_CHROMA draw from the classic knife sets.
/// </summary>
public enum KnifeType {
	NORMAL, NORMAL_CHROMA, BOWIE, SHADOW_DAGGERS, FALCHION, BUTTERFLY, HUNTSMAN, NO_KNIVES
}
