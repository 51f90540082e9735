/// <summary>
/// Inventory tile orders; InventorySupplier keeps the last chosen, DATE first.
/// </summary>
public enum SortType {
	DATE, PRICE, QUALITY, NAME
}
