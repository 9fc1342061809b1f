using System;
using CylaTia;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CylaTia.Tests
{
	public class LibraryTests
	{
		[Fact]
		public void ErrorCodeToStringKeepsNamedTextsAndGivesOthersInHex()
		{
			Assert.Equal("", ewsWrapCS.ErrorCodeToString(ewsWrapCS.E_ENGINE_PURCHASE_NOTSUCCESSFUL));
			Assert.Equal("1234ABCD", ewsWrapCS.ErrorCodeToString(0x1234ABCD));
		}

		[Fact]
		public void RegistryGivesBackWhatWasSetAndEmptyForAMissingKey()
		{
			string path = @"Software\CylaTia.Tests\" + Guid.NewGuid().ToString("N");
			Assert.True(ewsWrapCS.SetRegistryKeyCS(path, "Serial", "ABC-123"));
			Assert.Equal("ABC-123", ewsWrapCS.GetRegistryKeyCS(path, "Serial"));
			Assert.Equal("", ewsWrapCS.GetRegistryKeyCS(path + "-never", "Serial"));
			Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(path);
		}
	}
}
