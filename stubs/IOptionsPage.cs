namespace Mars.Common
{
	public interface IOptionsPage
	{
		void Save();
	}
}
