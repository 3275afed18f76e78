/*
 * Admin password and locked mode. The password is stored only as a hash; leaving locked mode needs
 * it, entering does not, and each toggle saves the settings and publishes the new state on its
 * observable. Being shared, all consumers see the same subjects.
 */
using System;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Text;
using Mars.inPhoto.Core.Properties;

namespace Mars.inPhoto.Core.Services
{
	public interface IAuthorizationService
	{
		bool LockedMode { get; }

		bool LockOnExit { get; }

		IObservable<bool> LockedModeChanged { get; }

		IObservable<bool> LockOnExitChanged { get; }

		void ChangePassword();

		void ToggleLockedMode();

		void ToggleLockOnExit();

		void HandleApplicationExit();
	}

	[ServiceMeta(Shared = true)]
	class AuthorizationService : IAuthorizationService, IService
	{
		private readonly IMessagingService messagingService;
		private readonly Subject<bool> lockedModeChanged = new Subject<bool>();
		private readonly Subject<bool> lockOnExitChanged = new Subject<bool>();

		public AuthorizationService(IMessagingService messagingService)
		{
			this.messagingService = messagingService;
		}

		public bool LockedMode { get { return Settings.Default.LockedMode; } }

		public bool LockOnExit { get { return Settings.Default.LockOnExit; } }

		public IObservable<bool> LockedModeChanged { get { return lockedModeChanged; } }

		public IObservable<bool> LockOnExitChanged { get { return lockOnExitChanged; } }

		public void ChangePassword()
		{
			string password = messagingService.AskPassword(Resources.Auth_NewPassword);
			// Null means the prompt was cancelled, so nothing changes.
			if (password == null)
			{
				return;
			}
			// Cancelling the confirmation yields null, which also counts as a mismatch.
			if (password != messagingService.AskPassword(Resources.Auth_ConfirmPassword))
			{
				messagingService.Error(Resources.Auth_PasswordMismatch);
				return;
			}
			Settings.Default.AdminPassword = Hash(password);
			Settings.Default.Save();
		}

		public void ToggleLockedMode()
		{
			// Only leaving locked mode asks for the password.
			if (LockedMode)
			{
				string password = messagingService.AskPassword(Resources.Auth_EnterPassword);
				if (password == null)
				{
					return;
				}
				if (Hash(password) != Settings.Default.AdminPassword)
				{
					messagingService.Error(Resources.Auth_WrongPassword);
					return;
				}
			}
			Settings.Default.LockedMode = !LockedMode;
			Settings.Default.Save();
			// Published after saving, so subscribers read the stored state.
			lockedModeChanged.OnNext(LockedMode);
		}

		public void ToggleLockOnExit()
		{
			Settings.Default.LockOnExit = !LockOnExit;
			Settings.Default.Save();
			lockOnExitChanged.OnNext(LockOnExit);
		}

		public void HandleApplicationExit()
		{
			// Locks for the next start when lock-on-exit is on; otherwise the current mode stays.
			if (LockOnExit)
			{
				Settings.Default.LockedMode = true;
				Settings.Default.Save();
			}
		}

		private static string Hash(string password)
		{
			// An empty password maps to an empty hash, the same as when no password is set.
			if (password.Length == 0)
			{
				return string.Empty;
			}
			using (var sha = SHA256.Create())
			{
				// A SHA-256 digest encodes to 44 Base64 characters.
				return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(password)));
			}
		}
	}
}
