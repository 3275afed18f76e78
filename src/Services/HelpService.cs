/*
 * Empty help and about services, resolvable through IService registration.
 */
namespace Mars.inPhoto.Core.Services
{
	public interface IHelpService
	{
	}

	class HelpService : IHelpService, IService
	{
	}

	public interface IAboutService
	{
	}

	class AboutService : IAboutService, IService
	{
	}
}
