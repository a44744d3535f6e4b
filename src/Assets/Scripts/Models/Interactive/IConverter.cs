namespace Assets.Scripts.Models.Interactive
{
	/// <summary>
	/// An object that turns items put into it into other items, such as a furnace or an oil lamp.
	/// </summary>
	public interface IConverter
	{
	}
}
