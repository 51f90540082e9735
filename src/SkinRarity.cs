/// <summary>
/// Ordered from the cheapest to the rarest: trade-up adds 1, Skin.resolveRarity maps 0-6.
/// </summary>
public enum SkinRarity {
	WHITE, LIGHT_BLUE, BLUE, VIOLET, PINK, RED, GOLD
}
