/*
 * Checks what ewsWrapCS gives back for error codes, registry values, validation, activation,
 * purchase and the day counts; the activation tests set RegistrationStatus first, since activation
 * depends on its prior value.
 */
using System;
using System.IO;
using System.Linq;
using CylaTia;
using Xunit;

// The tests share RegistrationStatus and the log file, so none runs beside another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaTia.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void ErrorCodeToStringKeepsNamedTextsAndGivesOthersInHex()
		{
			Assert.Equal("", ewsWrapCS.ErrorCodeToString(ewsWrapCS.E_ENGINE_PURCHASE_NOTSUCCESSFUL));
			// An unnamed code comes back as its eight uppercase hex digits with no prefix.
			Assert.Equal("1234ABCD", ewsWrapCS.ErrorCodeToString(0x1234ABCD));
		}

		[Fact]
		public void RegistryGivesBackWhatWasSetAndEmptyForAMissingKey()
		{
			// A fresh GUID subkey keeps runs apart, and the whole tree is deleted from the current
			// user's hive at the end.
			string path = @"Software\CylaTia.Tests\" + Guid.NewGuid().ToString("N");
			Assert.True(ewsWrapCS.SetRegistryKeyCS(path, "Serial", "ABC-123"));
			Assert.Equal("ABC-123", ewsWrapCS.GetRegistryKeyCS(path, "Serial"));
			Assert.Equal("", ewsWrapCS.GetRegistryKeyCS(path + "-never", "Serial"));
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(path);
		}

		[Fact]
		public void ValidateGivesNoSerialNumberForAnEmptyOrRefusedSerial()
		{
			Assert.Equal(Status.NoSerialNumber, ewsWrapCS.eSellerValidate("pub", "act", "key", ""));
			Assert.Equal(Status.NoSerialNumber, ewsWrapCS.eSellerValidate("pub", "act", "key", "ABC-123"));
		}

		[Fact]
		public void ActivateFromZeroOnlyValidates()
		{
			// From 0, the "not yet validated" value, activation only validates, so the status
			// takes validation's result.
			ewsWrapCS.RegistrationStatus = 0;
			ewsWrapCS.eSellerActivate("pub", "act", "ABC-123", "key");
			Assert.Equal(Status.NoSerialNumber, ewsWrapCS.RegistrationStatus);
		}

		[Fact]
		public void ActivateRefusedByTheServerLeavesNotActivated()
		{
			string log = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Security.log");
			// Lines already in the log are counted and skipped, so only lines written by this
			// activation are searched.
			int before = File.Exists(log) ? File.ReadAllLines(log).Length : 0;
			ewsWrapCS.RegistrationStatus = Status.NotActivated;
			ewsWrapCS.eSellerActivate("pub", "act", "ABC-123", "key");
			Assert.Equal(Status.NotActivated, ewsWrapCS.RegistrationStatus);
			// The server's refusal, E_ACTIVATION_REQUEST_DENIED, stands in the log.
			Assert.Contains(File.ReadAllLines(log).Skip(before), line => line.Contains("E0A25012"));
		}

		[Fact]
		public void PurchaseUnpaidGivesItsCodeAndNoSerial()
		{
			string serial;
			int result = ewsWrapCS.eSellerPurchase("store", "sku", null, "act", "", "pub", "key", null, out serial);
			// unchecked keeps the cast from failing at compile time if the code is above
			// int.MaxValue.
			Assert.Equal(unchecked((int)ewsWrapCS.E_ENGINE_PURCHASE_NOTSUCCESSFUL), result);
			Assert.Null(serial);
		}

		[Fact]
		public void TodayIsDaysSince2000()
		{
			// Both day counts are expected to equal the whole days from the base date to today's
			// UTC date.
			int today = (DateTime.UtcNow.Date - new DateTime(2000, 1, 1)).Days;
			Assert.Equal(today, ewsWrapCS.eWeb_Today());
			Assert.Equal(today, ewsWrapCS.eSellerate_Today());
		}
	}
}
