/*
 * Checks for exactly six arguments, then calls the ewsWrapCS jobs in a fixed order: validate,
 * activate, purchase, deactivate, a registry write and read-back, and the two day counts.
 * Activation gives back no value, so its outcome is read from the shared RegistrationStatus.
 */
using System;
using CylaTia;

namespace CylaTia.Example
{
	// The library's start: runs each job of ewsWrapCS once and prints what it gives.
	public static class Program
	{
		private const string REGISTRY_PATH = @"Software\CylaTia\Security";

		[STAThread]
		public static void Main(string[] args)
		{
			// With any other count, the program prints the usage line and ends before any call.
			if (args.Length != 6)
			{
				Console.WriteLine("usage: Example.exe publisherID activationID publisherKey serialNumber webstoreID sku");
				return;
			}
			string publisherID = args[0], activationID = args[1], publisherKey = args[2], serialNumber = args[3];

			Console.WriteLine("eSellerValidate: " + ewsWrapCS.eSellerValidate(publisherID, activationID, publisherKey, serialNumber));
			ewsWrapCS.eSellerActivate(publisherID, activationID, serialNumber, publisherKey);
			Console.WriteLine("RegistrationStatus: " + ewsWrapCS.RegistrationStatus);

			string serial;
			int result = ewsWrapCS.eSellerPurchase(args[4], args[5], null, activationID, serialNumber, publisherID, publisherKey,
				null, out serial);
			// The result prints in uppercase hex, and the uint cast passes the same bits to
			// ErrorCodeToString and NoteToDeveloper; a null serial prints the fallback text.
			Console.WriteLine("eSellerPurchase: " + result.ToString("X") + " \"" + ewsWrapCS.ErrorCodeToString((uint)result) + "\" "
				+ (serial ?? "no serial came back"));
			ewsWrapCS.NoteToDeveloper((uint)result, "eSellerPurchase: ");

			Console.WriteLine("eSellerDeactivate: " + ewsWrapCS.eSellerDeactivate(publisherID, activationID, serialNumber, publisherKey));

			ewsWrapCS.SetRegistryKeyCS(REGISTRY_PATH, "SerialNumber", serialNumber);
			Console.WriteLine("GetRegistryKeyCS: " + ewsWrapCS.GetRegistryKeyCS(REGISTRY_PATH, "SerialNumber"));

			Console.WriteLine("eWeb_Today: " + ewsWrapCS.eWeb_Today());
			Console.WriteLine("eSellerate_Today: " + ewsWrapCS.eSellerate_Today());
		}
	}
}
