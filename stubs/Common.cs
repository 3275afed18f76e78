// Replacement of the maker's Mars.Common library: only the members that the program calls.
using System;

namespace Mars.Common
{
	public enum DeviceType
	{
		Camera
	}

	public enum ProductType
	{
		Standard
	}

	public static class AppInfo
	{
		public static string ProductName { get; private set; }

		public static void Init(string name, DeviceType deviceType, ProductType productType, string[] configFiles)
		{
			ProductName = name;
		}

		public static void LoadCustomizedStrings()
		{
		}
	}

	public class EventArgs<T> : EventArgs
	{
		public T Data { get; private set; }

		public EventArgs(T data)
		{
			Data = data;
		}
	}

	public interface IOptionsPage
	{
		void Save();
	}

	public static class TxtRes
	{
		public static string DemoMode { get { return "Demo mode"; } }
	}
}
