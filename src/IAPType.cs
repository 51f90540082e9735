/// <summary>
/// The lower-cased name is the product id (IAPManager.buyProduct).
/// </summary>
public enum IAPType {
	REMOVEADS, MYSTERY10, MYSTERY30, MYSTERY100
}
