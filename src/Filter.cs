/// <summary>
/// The two filter kinds ItemsFilter.addFilter keeps: quality and type.
/// </summary>
public enum Filter {
	QUALITY, TYPE
}
