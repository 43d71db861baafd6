namespace Lorletor.Panels
{
	/// <summary>
	/// Marks a panel model sold under the Lorletor brand.
	/// </summary>
	public interface ILorletor
	{
		int TypeID { get; }
		string TypeName { get; set; }
	}

	/// <summary>
	/// Marks a panel model sold under the Valvirix brand.
	/// </summary>
	public interface IValvirix
	{
	}
}
