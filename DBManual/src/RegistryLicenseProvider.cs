using System;
using System.ComponentModel;
using Microsoft.Win32;

namespace DBManual
{
	/// <summary>
	/// Licence provider that reads the licence of the licensed type from the registry: the value
	/// named after the type's full name under HKEY_CURRENT_USER\Software\DBManual\Licenses. Without
	/// one, the licence is refused with a LicenseException.
	/// </summary>
	public class RegistryLicenseProvider : LicenseProvider
	{
		public const string LicensesKey = @"Software\DBManual\Licenses";

		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string licenseKey = null;
			using (RegistryKey key = Registry.CurrentUser.OpenSubKey(LicensesKey))
			{
				if (key != null)
				{
					licenseKey = key.GetValue(type.FullName) as string;
				}
			}
			if (licenseKey != null && licenseKey.Length != 0)
			{
				return new RegistryLicense(licenseKey);
			}
			if (allowExceptions)
			{
				throw new LicenseException(type, instance, "No licence for " + type.FullName + " was found in the registry (HKEY_CURRENT_USER\\" + LicensesKey + ").");
			}
			return null;
		}

		private class RegistryLicense : License
		{
			private readonly string licenseKey;

			public RegistryLicense(string licenseKey)
			{
				this.licenseKey = licenseKey;
			}

			public override string LicenseKey
			{
				get { return licenseKey; }
			}

			public override void Dispose()
			{
			}
		}
	}
}
