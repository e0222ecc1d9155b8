/*
 * Supplies a licence context that reports a fixed key and proves the control depends on it.
 * Outside that context construction throws LicenseException. Inside it, validation returns a
 * ServerLicense that carries the control's type and the key.
 */
using System;
using System.ComponentModel;
using epicFlash;
using Xunit;

// LicenseManager.CurrentContext is shared by the whole AppDomain.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The tests' own licence context: the only way past the licence check.
public class KeyContext : LicenseContext
{
	public override string GetSavedLicenseKey(Type type, System.Reflection.Assembly resourceAssembly)
	{
		// The same key is returned for every type and assembly, so any provider asking this
		// context gets a non-null key.
		return "test-key";
	}

	public static void Use(Action body)
	{
		LicenseContext earlier = LicenseManager.CurrentContext;
		LicenseManager.CurrentContext = new KeyContext();
		try
		{
			body();
		}
		finally
		{
			// Restoring in finally means a failing body cannot leave the key in place for later
			// tests, such as the unlicensed construction below.
			LicenseManager.CurrentContext = earlier;
		}
	}
}

public class LicenseTests
{
	[Fact]
	public void ControlIsRefusedWithoutKeyAndLicensedWithTheContextsKey()
	{
		// Runs before Use, while no KeyContext is current.
		Assert.Throws<LicenseException>(() => new epicFlashControl());
		KeyContext.Use(() =>
		{
			epicFlashControl control = new epicFlashControl();
			ServerLicense license = Assert.IsType<ServerLicense>(LicenseManager.Validate(typeof(epicFlashControl), control));
			Assert.Equal(typeof(epicFlashControl), license.LicensedType);
			Assert.Equal("test-key", license.LicenseKey);
		});
	}
}
