/*
 * Marker interface for auto-registered services; ServiceMeta.Shared makes a service a single
 * instance.
 */
using System;

namespace Mars.inPhoto.Core
{
	public interface IService
	{
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class ServiceMetaAttribute : Attribute
	{
		public bool Shared { get; set; }
	}
}
