namespace epicFlash
{
	using global::System;
	using global::System.ComponentModel;

	public class ServerLicenseProvider : System.ComponentModel.LicenseProvider
	{
		/// <summary>
		/// Hands out a license only for a key that the context has saved for the type; without
		/// one it returns null, and LicenseManager.Validate refuses.
		/// </summary>
		public override License GetLicense(LicenseContext context, Type type, object instance, bool allowExceptions)
		{
			string key = context.GetSavedLicenseKey(type, null);
			if (key == null)
			{
				return null;
			}
			return new ServerLicense(type, key);
		}
	}
}
