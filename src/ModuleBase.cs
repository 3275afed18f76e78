/*
 * Autofac module base that registers every concrete IService class in the derived module's
 * assembly as itself and as all its interfaces, with property injection.
 */
using System.Linq;
using System.Reflection;
using Autofac;
using Mars.Common;

namespace Mars.inPhoto.Core
{
	public abstract class ModuleBase : Autofac.Module
	{
		protected override void Load(ContainerBuilder builder)
		{
			foreach (var type in GetType().Assembly.GetTypes().Where(t => typeof(IService).IsAssignableFrom(t) && t.IsClass && !t.IsAbstract))
			{
				var registration = builder.RegisterType(type).AsSelf().AsImplementedInterfaces().PropertiesAutowired();
				var meta = type.GetCustomAttribute<ServiceMetaAttribute>();
				// Shared services become single instances; the others keep Autofac's default of a
				// new instance per resolve.
				if (meta != null && meta.Shared)
				{
					registration.SingleInstance();
				}
			}
		}

		protected void RegisterOptionsPages(ContainerBuilder builder, Assembly assembly)
		{
			builder.RegisterAssemblyTypes(assembly).Where(t => typeof(IOptionsPage).IsAssignableFrom(t)).As<IOptionsPage>();
		}
	}
}
