/*
 * Wraps the native functions exported by ewsWrap.dll for serial-number purchase, update checks,
 * activation, deactivation, confirmation and validation, and builds static flows on top of them
 * that log each numeric result through ErrorCodeToString. eSellerValidate is the central check. It
 * validates the serial number offline, calls eSellerInstall, checks activation online and applies
 * a 30-day date window, then maps the outcome to a Status. eSellerActivate, eSellerManual and
 * eSellerDeactivate store that Status in the shared static m_ownership, which RegistrationStatus
 * exposes. A native result counts as success when it is nonnegative as an int, so codes with the
 * top bit set are failures. Small helpers read and write string values under HKEY_CURRENT_USER,
 * and NoteToDeveloper shows a modal message box for a result code.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using LogServices;
using System.Globalization;

namespace CylaTia
{
	/// <summary>
	/// Mixes static members, which hold the shared status and the main flows, with private instance
	/// methods such as eSellerUpdate, eSellerManual and eSellerConfirm, which can only be called on
	/// an object of this class.
	/// </summary>
	public class ewsWrapCS
    {
        private const string REGISTRY_APPLICATION_PATH = "REG_PATH";
		private const int STRINGLENGTH = 64;

		/// <summary>
		/// Result codes from the native functions, declared uint because many exceed int range.
		/// Cast to int, values starting 0xE are negative and values starting 0x2 or 0x6 are
		/// nonnegative. The flows test result &gt;= 0, so E_ENGINE_SKU_NO_UPDATE_AVAILABLE
		/// (0x60000007) passes as success while E_ENGINE_BAD_SDK_INPUT (0xE0000000) fails.
		/// </summary>
		private const uint E_SUCCESS = 0x00000000;
		private const uint E_ENGINE_BAD_SDK_INPUT = 0xE0000000;
		private const uint E_ENGINE_SKU_UPDATE_AVAILABLE = 0x60000006;
		private const uint E_ENGINE_SKU_NO_UPDATE_AVAILABLE = 0x60000007;
        private const uint E_ENGINE_INTERNAL_ERROR = 0xE0000003;
		/// <summary>
		/// Public, unlike most of the codes, so code outside the class can compare a purchase
		/// result against it.
		/// </summary>
		public const uint E_ENGINE_PURCHASE_NOTSUCCESSFUL = 0xE0000004;
		private const uint E_VALIDATEACTIVATION_MACHINE_MISMATCH = 0xE0050000;
		private const uint E_VALIDATEACTIVATION_MACHINE_MATCH = 0x20050001;
		private const uint E_ACTIVATION_INVALID_ACTIVATION_KEY = 0xE0050001;
		private const uint E_ACTIVATION_UNKNOWN_ACTIVATION_KEY = 0xE0050002;
		private const uint E_ACTIVATESN_UNKNOWN_SERVER_ERROR = 0xE0050003;
		private const uint E_ACTIVATESN_UNKNOWN_SN = 0xE0050004;
		private const uint E_ACTIVATESN_IMPROPER_USAGE = 0xE0050005;
		private const uint E_ACTIVATESN_BLACKLISTED_SN = 0xE0050006;
		private const uint E_ACTIVATESN_INVALID_ORDER = 0xE0050007;
		private const uint E_ACTIVATESN_LIMIT_MET = 0xE0050008;
		private const uint E_ACTIVATESN_NOT_UNIQUE = 0xE0050009;
		private const uint E_ACTIVATESN_FINALIZATION_ERROR = 0xE005000A;
		private const uint E_ACTIVATESN_NO_SN_FROM_SERVER = 0xE005000B;
		private const uint E_ACTIVATION_MANUAL_CANCEL = 0xE005000C;
		private const uint E_CONFIRMATION_UNEXPECTED_FAILURE = 0xE0C00001;
		private const uint E_CONFIRMATION_NO_SUCH_SERIAL_NUMBER = 0xE0C25001;
		private const uint E_CONFIRMATION_BLACKLISTED_SERIAL_NUMBER = 0xE0C25003;
		private const uint E_CONFIRMATION_INVALID_ORDER = 0xE0C25004;
		private const uint E_ACTIVATION_UNEXPECTED_FAILURE = 0xE0A00001;
		private const uint E_ACTIVATION_REQUEST_DENIED = 0xE0A25012;
		private const uint E_DEACTIVATION_UNEXPECTED_FAILURE = 0xE0D00001;
		private const uint E_DEACTIVATION_NO_SUCH_SERIAL_NUMBER = 0xE0D25001;
		private const uint E_DEACTIVATION_BLACKLISTED_SERIAL_NUMBER = 0xE0D25003;
		private const uint E_DEACTIVATION_INVALID_ORDER = 0xE0D25004;
		private const uint E_DEACTIVATION_MISSING_ACTIVATION_KEY = 0xE0D25006;
		private const uint E_DEACTIVATION_MACHINE_MISMATCH = 0xE0D25007;
		private const uint E_DEACTIVATION_INVALID_ACTIVATION_KEY = 0xE0D25008;
		private const uint E_DEACTIVATION_NONUNIQUE_SERIAL_NUMBER = 0xE0D25009; 
		private const uint E_DEACTIVATION_NO_SUCH_ACTIVATION_KEY = 0xE0D25010;
		private const uint E_DEACTIVATION_DEACTIVATION_LIMIT_MET = 0xE0D25011;
		private const uint E_OS_FUNCTIONALITY_UNSUPPORTED = 0xE0030000;
		private const uint E_SDK_LATEST_ENGINE_ALREADY_INSTALLED = 0x20010000;
		private const uint E_SDK_INSTALLED_ENGINE = 0x20010001;
		private const uint E_SDK_ENGINE_NOT_INSTALLED = 0xE0010004;
		private const uint E_SDK_CREATE_ENTRY_ERROR = 0xE0010005;
		private const uint E_SDK_ENGINE_CORRUPTED = 0xE0010006;
		private const uint E_SDK_ENGINE_RES_ERR = 0xE0010007;
		private const uint E_SDK_BAD_PARAMETER = 0xE0010008;
		private const uint E_SDK_OBJECT_NOT_FOUND = 0xE0010009;
		public const uint E_INET_CONNECTION_FAILURE = 0xE0020000;
		private const uint E_INET_SILENT_CONNECTION_FAILURE = 0xE0020002;
		private const uint E_INET_DEVICE_CONNECTION_FAILURE = 0xE0020003;
		/// <summary>
		/// Shared status written by eSellerActivate, eSellerManual and eSellerDeactivate. As a
		/// static field it starts at the Status enum's zero value, and eSellerActivate takes that
		/// value as its cue to validate first.
		/// </summary>
		private static Status m_ownership;
		/// <summary>
		/// Exposes m_ownership with no checks. Setting it changes which branch eSellerActivate
		/// takes on its next call.
		/// </summary>
		public static Status RegistrationStatus
		{
			get { return m_ownership; }
			set { m_ownership = value; }
		}

		/// <summary>
		/// Each declaration binds by name to an export of ewsWrap.dll with default marshalling:
		/// strings go as ANSI null-terminated pointers and bool as a four-byte Win32 BOOL. The DLL
		/// is loaded on first use, and a missing DLL throws DllNotFoundException at that first call
		/// rather than at startup.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern int eSellerInstall();
		/// <summary>
		/// The out string makes the marshaller copy the returned native string and free the native
		/// copy with CoTaskMemFree, so the native side must allocate it with the COM task
		/// allocator.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_PurchaseCS(string szEsellerID, string szSkuRefNum,
					string szPreviewID, string szLayoutCertificate, string szTrackingID,
					string szAffiliateID, string szCouponID, string szActivationID,
					string szExtraData, out string serial);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_IndexGetResultDataValueCS(byte[] bypResultData, string szRecord,
					string szField, int wIndex, string szValue, int wValueLen);
		/// <summary>
		/// eSellerUpdate calls this after every update check, passing back the array it handed to
		/// eWeb_CheckForUpdateCS by ref.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern void eWeb_DisposeResultDataCS(byte[] todispose);

		/// <summary>
		/// eSellerUpdate passes byppResultData in as null and afterwards gives whatever it holds to
		/// eWeb_DisposeResultDataCS.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_CheckForUpdateCS(string szEsellerID, string szSkuRefNum,
					string szPreviewID, string szLayoutCertificate, string szTrackingID,
					string szAffiliateID, string szCouponID, string szActivationID,
					string szExtraData, ref byte[] byppResultData);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_ActivateSerialNumberCS(string szPublisherID,
					string szActivationID, string szSerialNumber, bool bAskToConnect);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_ManualActivateSerialNumberCS(string szPublisherID,
					string szActivationID, string szSerialNumber, string szTitlePreface,
					string szOtherOptions);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_DeactivateSerialNumberCS(string szPublisherID,
					string szActivationID, string szSerialNumber, bool bAskToConnect);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_ConfirmSerialNumberCS(string szPublisherID,
					string szSerialNumber, bool bAskToConnect);
		[DllImport("ewsWrap.dll")]
		public static extern bool eWeb_IsSystemCompatibleCS();
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_PurchaseExCS(string szEsellerID, string szPreviewID,
					string szLayoutCertificate,	byte[] bypPrefillData, ref byte[] byppResultData);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_CheckForUpdateExCS(string szEsellerID, string szPreviewID,
					string szLayoutCertificate, byte[] bypPrefillData, ref byte[] byppResultData);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_SilentCheckForUpdateCS(string szEsellerID, string szSkuRefNum,
					string szPreviewID, bool bAskToConnect, string szTrackingID);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_ValidateActivationCS(string szPublisherID,
					string szActivationID, string szSerialNumber);
		/// <summary>
		/// Declared uint rather than int; eSellerValidate reads the value as a day count from the
		/// same base date it uses for the serial-number check.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern uint eWeb_DateActivationCS(string szPublisherID,
					string szActivationID, string szSerialNumber);
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_WebStoreURLCS(string szPublisherID, string szSkuRefNum,
					string szResultBuffer,	int iResultBufferSize);

		/// <summary>
		/// eSellerValidate passes null for both key arguments except publisherKey, casts the result
		/// to uint, logs it as a day count and treats zero as no valid serial number.
		/// </summary>
		[DllImport("ewsWrap.dll")]
		public static extern int eSellerate_ValidateSerialNumberCS(string serialNumber,
					string nameBasedKey, string extraDataKey, string publisherKey);
		[DllImport("ewsWrap.dll")]
		public static extern int eSellerate_TodayCS();
		[DllImport("ewsWrap.dll")]
		public static extern int eWeb_TodayCS();
		[DllImport("ewsWrap.dll")]
		public static extern void eSellerate_StandardizeSerialNumberCS(string validatedSerialNumber,
					out string ValidatedNumber);


        /// <summary>
        /// Creates the subkey under HKEY_CURRENT_USER, or opens it writable if it already exists,
        /// and stores Value under Name. It returns true whenever it returns at all; failures such
        /// as denied access come out as exceptions from CreateSubKey or SetValue rather than as
        /// false.
        /// </summary>
        public static bool SetRegistryKeyCS(string Path, string Name, string Value)
        {

            Microsoft.Win32.RegistryKey RK;
            RK = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(Path);
            // A string argument is stored as a REG_SZ value and replaces any existing value of
            // that name, whatever its type.
            RK.SetValue(Name, Value);
            RK.Close();
            return true;
        }

        /// <summary>
        /// Takes the code as uint, so callers cast their int results first. The cast keeps the
        /// bits: int -536870912 becomes 0xE0000000 and matches E_ENGINE_BAD_SDK_INPUT. Each
        /// declared result constant has its own case. The compiler rejects duplicate case values,
        /// so a new constant that reuses an existing value fails to build here.
        /// </summary>
        public static string ErrorCodeToString(uint ErrorCode)
        {
            string returnValue;
            switch(ErrorCode)
            {
                case E_SUCCESS:
                    returnValue = ("");
                    break;

						case E_SDK_LATEST_ENGINE_ALREADY_INSTALLED:
                    returnValue = ("");
                    break;
                case E_SDK_INSTALLED_ENGINE:
                    returnValue = ("");
                    break;

                // Contacting Activation Server

                case E_VALIDATEACTIVATION_MACHINE_MATCH:
                    returnValue = ("");
                    break;

                case E_VALIDATEACTIVATION_MACHINE_MISMATCH:
                    returnValue = ("");
                    break;

            //Input or Usage Failures in interface to eSellerate Engine
							case E_ENGINE_SKU_UPDATE_AVAILABLE:
                    returnValue = ("");
                    break;
                case E_ENGINE_SKU_NO_UPDATE_AVAILABLE:
                    returnValue = ("");
                    break;

							case E_ENGINE_BAD_SDK_INPUT:
                    returnValue = ("");
                    break;

                case E_ENGINE_INTERNAL_ERROR:
                    returnValue = ("");
                    break;

                case E_ENGINE_PURCHASE_NOTSUCCESSFUL:
                    returnValue = ("");
                    break;

                // Input or Usage Failures in interface to Activation/Confirmation/Deactivation Server

                case E_ACTIVATION_INVALID_ACTIVATION_KEY:
                    returnValue = ("");
                    break;

                // Activation

                case E_ACTIVATION_UNKNOWN_ACTIVATION_KEY:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_UNKNOWN_SERVER_ERROR:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_UNKNOWN_SN:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_IMPROPER_USAGE:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_BLACKLISTED_SN:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_INVALID_ORDER:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_LIMIT_MET:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_NOT_UNIQUE:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_FINALIZATION_ERROR:
                    returnValue = ("");
                    break;

                case E_ACTIVATESN_NO_SN_FROM_SERVER:
                    returnValue = ("");
                    break;

                case E_ACTIVATION_MANUAL_CANCEL:
                    returnValue = ("");
                    break;

                // Confirmation

                case E_CONFIRMATION_UNEXPECTED_FAILURE:
                    returnValue = ("");
                    break;

                case E_CONFIRMATION_NO_SUCH_SERIAL_NUMBER:
                    returnValue = ("");
                    break;

                case E_CONFIRMATION_BLACKLISTED_SERIAL_NUMBER:
                    returnValue = ("");
                    break;

                case E_CONFIRMATION_INVALID_ORDER:
                    returnValue = ("");
                    break;

                // Activation

                case E_ACTIVATION_UNEXPECTED_FAILURE:
                    returnValue = ("");
                    break;

                case E_ACTIVATION_REQUEST_DENIED:
                    returnValue = ("");
                    break;

                // Deactivation

                case E_DEACTIVATION_UNEXPECTED_FAILURE:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_NO_SUCH_SERIAL_NUMBER:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_BLACKLISTED_SERIAL_NUMBER:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_INVALID_ORDER:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_MISSING_ACTIVATION_KEY:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_MACHINE_MISMATCH:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_INVALID_ACTIVATION_KEY:
                    returnValue = ("");
                    break;

                case E_DEACTIVATION_NONUNIQUE_SERIAL_NUMBER:
                    returnValue = ("");
                    break;
                case E_DEACTIVATION_NO_SUCH_ACTIVATION_KEY:
                    returnValue = ("");
                    break;
                case E_DEACTIVATION_DEACTIVATION_LIMIT_MET:
                    returnValue = ("");
                    break;

                // Installation or File/Resource Access Failures

                case E_OS_FUNCTIONALITY_UNSUPPORTED:
                    returnValue = ("");
                    break;

                case E_INET_CONNECTION_FAILURE:
                    returnValue = ("");
                    break;

                case E_INET_SILENT_CONNECTION_FAILURE:
                    returnValue = ("");
                    break;

                case E_INET_DEVICE_CONNECTION_FAILURE:
                    returnValue = ("");
                    break;

                // SDK

                case E_SDK_ENGINE_NOT_INSTALLED:
                    returnValue = ("");
                    break;

                case E_SDK_CREATE_ENTRY_ERROR:
                    returnValue = ("");
                    break;

                case E_SDK_ENGINE_CORRUPTED:
                    returnValue = ("");
                    break;

                case E_SDK_ENGINE_RES_ERR:
                    returnValue = ("");
                    break;

                case E_SDK_BAD_PARAMETER:
                    returnValue = ("");
                    break;

                 case E_SDK_OBJECT_NOT_FOUND:
                    returnValue = ("");
                    break;

                default:
                    // Reached only by values outside the named constants. They are formatted as
                    // uppercase hexadecimal with no prefix or padding, so 0x80004005 gives
                    // 80004005 and 0x1A3 gives 1A3.
                    returnValue = (ErrorCode.ToString("X", CultureInfo.InvariantCulture));
                    break;
            }

            return returnValue;
        }

		
        /// <summary>
        /// Opens the subkey read-only under HKEY_CURRENT_USER. When the subkey does not exist,
        /// OpenSubKey returns null and str is returned with its initial value.
        /// </summary>
        public static string GetRegistryKeyCS(string Path, string KeyName)
        {
            string str = "";
            Microsoft.Win32.RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(Path);
            if (RK != null)
            {
                // GetValue returns null when the named value is absent, so an existing key without
                // that value yields null rather than the initial value. A value stored with a
                // non-string type, such as a DWORD, makes this cast throw InvalidCastException.
                str = (string)RK.GetValue(KeyName);
                RK.Close();
            }
            return str;
        }

        /// <summary>
        /// Shows one modal message box for the result, with source prepended; MessageBox.Show
        /// blocks until the user dismisses it. The success-style codes and the default case print
        /// the code in decimal, so E_SDK_LATEST_ENGINE_ALREADY_INSTALLED shows result=536936448.
        /// Most failure codes show a fixed note instead.
        /// </summary>
        public static void NoteToDeveloper(uint result, string source)
        {
            switch ( result )
            {
                case E_SUCCESS:
							case E_SDK_LATEST_ENGINE_ALREADY_INSTALLED:
							case E_SDK_INSTALLED_ENGINE:
                case E_VALIDATEACTIVATION_MACHINE_MATCH:
                case E_ENGINE_SKU_UPDATE_AVAILABLE:
                    MessageBox.Show(source + "result=" + result.ToString(CultureInfo.CurrentCulture));
                    break;

                // This code is nonnegative as an int, yet it gets its own note here rather than
                // joining the success group above.
                case E_ENGINE_SKU_NO_UPDATE_AVAILABLE:
                    MessageBox.Show(source + "Update Info:Footnote10,11...");
                    break;

                case E_ENGINE_BAD_SDK_INPUT:
                    MessageBox.Show(source + "Footnote 2 ");
                    break;

                case E_ENGINE_INTERNAL_ERROR:
                    MessageBox.Show(source + "Footnote 7");
                    break;

                case E_ENGINE_PURCHASE_NOTSUCCESSFUL:
                    MessageBox.Show(source + "Footnote 23");
                    break;

                case E_VALIDATEACTIVATION_MACHINE_MISMATCH:
                    MessageBox.Show(source + "Footnote 18, result=" + result.ToString());
                    break;

                case E_ACTIVATION_INVALID_ACTIVATION_KEY:
                    MessageBox.Show(source + "Footnote 15");
                    break;

                case E_ACTIVATION_UNKNOWN_ACTIVATION_KEY:
                    MessageBox.Show(source + "Signed by an Invalid Activation Key. The Activation Key may not be " +
                        "identical to that given on the label, or the Company ID may be incorrect.");
                    break;

                case E_ACTIVATESN_UNKNOWN_SERVER_ERROR:
                    MessageBox.Show(source + "Unusual network error, Maybe retry again");
                    break;

                case E_ACTIVATESN_UNKNOWN_SN:
                    MessageBox.Show(source + "Footnote 11, result=" + result.ToString());
                    break;

                case E_ACTIVATESN_IMPROPER_USAGE:
                    MessageBox.Show(source + "Footnote 12");
                    break;

                case E_ACTIVATESN_BLACKLISTED_SN:
                    MessageBox.Show(source + "Footnote 123, result=" + result.ToString());
                    break;

                case E_ACTIVATESN_INVALID_ORDER:
                    MessageBox.Show(source + "Footnote 4, result=" + result.ToString());
                    break;

                case E_ACTIVATESN_LIMIT_MET:
                    MessageBox.Show(source + "Footnote 8 ");
                    break;

                case E_ACTIVATESN_NOT_UNIQUE:
                    MessageBox.Show(source + "Footnote 11: This error is returned when the serial number given" +
                        " does not map to unique file contents. result=" + result.ToString());
                    break;

                case E_ACTIVATESN_FINALIZATION_ERROR:
                    MessageBox.Show(source + "Footnote 13");
                    break;

                case E_ACTIVATESN_NO_SN_FROM_SERVER:
                    MessageBox.Show(source + "Footnote 6");
                    break;

                case E_ACTIVATION_MANUAL_CANCEL:
                    MessageBox.Show(source + "Footnote 15");
                    break;

                case E_CONFIRMATION_UNEXPECTED_FAILURE:
                    MessageBox.Show(source + "Footnote 7");
                    break;

                case E_CONFIRMATION_NO_SUCH_SERIAL_NUMBER:
                    MessageBox.Show(source + "Footnote 3, result=" + result.ToString());
                    break;

                case E_CONFIRMATION_BLACKLISTED_SERIAL_NUMBER:
                    MessageBox.Show(source + "Footnote 123, result=" + result.ToString());
                    break;

                case E_CONFIRMATION_INVALID_ORDER:
                    MessageBox.Show(source + "Invalid Reseller ID supplied to eSellerate, result=" + result.ToString());
                    break;

                // Activation

                case E_ACTIVATION_UNEXPECTED_FAILURE:
                    MessageBox.Show(source + "Footnote 7");
                    break;

                case E_ACTIVATION_REQUEST_DENIED:
                    MessageBox.Show(source + "Footnote 15");
                    break;

                // Deactivation

                case E_DEACTIVATION_UNEXPECTED_FAILURE:
                    MessageBox.Show(source + "Footnote 7");
                    break;

                case E_DEACTIVATION_NO_SUCH_SERIAL_NUMBER:
                    MessageBox.Show(source + "Footnote 3, result=" + result.ToString());
                    break;

                case E_DEACTIVATION_BLACKLISTED_SERIAL_NUMBER:
                    MessageBox.Show(source + "Footnote 123, result=" + result.ToString());
                    break;

                case E_DEACTIVATION_INVALID_ORDER:
                    MessageBox.Show(source + "Invalid Reseller ID supplied to eSellerate, result=" + result.ToString());
                    break;

                case E_DEACTIVATION_MISSING_ACTIVATION_KEY:
                    MessageBox.Show(source + "Footnote 17");
                    break;

                case E_DEACTIVATION_MACHINE_MISMATCH:
                    MessageBox.Show(source + "Footnote 18, result=" + result.ToString());
                    break;

                case E_DEACTIVATION_INVALID_ACTIVATION_KEY:
                    MessageBox.Show(source + "Footnote 15");
                    break;

                case E_DEACTIVATION_NONUNIQUE_SERIAL_NUMBER:
                    MessageBox.Show(source + "Footnote 11: This error is returned when the serial number given does " +
						"not map to unique file contents. result=" + result.ToString());
                    break;

                case E_DEACTIVATION_NO_SUCH_ACTIVATION_KEY:
                    MessageBox.Show(source + "Footnote 16");
                    break;

                case E_DEACTIVATION_DEACTIVATION_LIMIT_MET:
                    MessageBox.Show(source + "Footnote 20");
                    break;

                case E_OS_FUNCTIONALITY_UNSUPPORTED:
                    MessageBox.Show( source + "You must be running Windows 95 or greater.");
                    break;

                // SDK

                case E_SDK_ENGINE_NOT_INSTALLED:
                    MessageBox.Show(source + "Code3: Serial Number Install was unsuccessful");
                    break;

                case E_SDK_CREATE_ENTRY_ERROR:
                    MessageBox.Show(source + "Footnote 20: eSellerate Engine does not have read/write permissions " +
                        "on the registry (HKEY_CLASSES_ROOT>Installer>Products)");
                    break;

                case E_SDK_ENGINE_CORRUPTED:
                    MessageBox.Show(source + "Footnote 19");
                    break;

                // Codes with no case of their own end up here, including E_SDK_ENGINE_RES_ERR,
                // E_SDK_BAD_PARAMETER, E_SDK_OBJECT_NOT_FOUND and the three E_INET codes. source
                // is joined to the text with no separator, so callers must put any delimiter at
                // the end of source.
                default:
                    MessageBox.Show(source + "result=" + result.ToString() + "Footnote1");
                    break;
            }

		}


        /// <summary>
        /// Calls eWeb_PurchaseCS with webstoreID, SkuRefId, previewCertificate as the preview ID,
        /// CouponID and activationID, and passes null for the layout certificate, tracking,
        /// affiliate and extra-data arguments. The raw int result is logged and returned unchanged,
        /// so callers must apply the result &gt;= 0 test themselves. Serial holds whatever the
        /// native call wrote to its out parameter.
        /// </summary>
        public static int eSellerPurchase(string webstoreID, string SkuRefId, string previewCertificate, string activationID,
            string serialNumber, string PublisherID, string PublisherKey, string CouponID, out string Serial)
        {
            int result = eWeb_PurchaseCS(webstoreID, SkuRefId, previewCertificate, null, null, null, CouponID, activationID, null,
                out Serial);
            Log.LogThis("eSellerPurchase: " +
                ErrorCodeToString((uint)result), eloglevel.info);
            return result;
        }
		

        
        /// <summary>
        /// Checks for an update with only the store, SKU and preview arguments set. A nonnegative
        /// result, which covers both E_ENGINE_SKU_UPDATE_AVAILABLE and
        /// E_ENGINE_SKU_NO_UPDATE_AVAILABLE, shows the E_SUCCESS message box with an empty source.
        /// Negative results are only logged.
        /// </summary>
        private void eSellerUpdate(string webstoreID, string SkuRefId, string previewCertificate)
        {
            byte[] pResultData = null;
            int result = eWeb_CheckForUpdateCS(webstoreID, SkuRefId, previewCertificate, null, null, null, null, null, null, ref pResultData);
            Log.LogThis("eSeller_Update: " +
                ErrorCodeToString((uint)result), eloglevel.info);
            if (result >= 0)
            {
                NoteToDeveloper(E_SUCCESS, "");
            }
            // Runs on success and failure alike, so the result block passed back by ref is
            // released after every check.
            eWeb_DisposeResultDataCS(pResultData);
        }

        /// <summary>
        /// Brings m_ownership to a Status and activates online when that status says activation is
        /// missing, stale or tied to a bad key. If m_ownership still holds the enum's zero value,
        /// eSellerValidate fills it first. NotActivated, NotCurrent and InvalidActivationKey then
        /// lead to eWeb_ActivateSerialNumberCS, and every other status is left as it is.
        /// </summary>
        public static void eSellerActivate(string PublisherID, string ActivationID, string serialNumber, string PublisherKey)
        {
            SyveNor.Utils.AddToStackTrace("Start", "", "", "", "");
            SyveNor.Utils.AddToStackTrace("eSeller_Activate2", "Start " + m_ownership.ToString(), "CHECK", "", "");
            // Validation runs only while the status is zero. Once any earlier call has stored a
            // status, that value is used here without rechecking.
            if (m_ownership == 0)
            {
                m_ownership = eSellerValidate(PublisherID, ActivationID, PublisherKey, serialNumber);
            }

            SyveNor.Utils.AddToStackTrace("eSeller_Activate2", "eSeller_Activate2 loop " + m_ownership.ToString(), "CHECK", "", "");
            switch (m_ownership)
            {
                case Status.NotActivated:
                case Status.NotCurrent:
                case Status.InvalidActivationKey:
                    {
                        int result;
                        // Passes true for bAskToConnect, the same value eSellerDeactivate and
                        // eSellerConfirm pass to their native calls.
                        result = eWeb_ActivateSerialNumberCS(PublisherID, ActivationID, serialNumber, true);
                        Log.LogThis("eSeller_Activate2authorizeing:" + PublisherID + "    " + ActivationID + "   "
                        + serialNumber + " " + ErrorCodeToString((uint)result), eloglevel.info);
                        SyveNor.Utils.AddToStackTrace("eSellerCS_Activate2", "eSellerCS_Activate2validateing", PublisherID +
                            "    " + ActivationID + "   " + serialNumber, ErrorCodeToString((uint)result) + " " + result.ToString("X", CultureInfo.InvariantCulture), "");
                        switch (result)
                        {
                            // unchecked is required because the uint constant is out of int range
                            // and a case label must be a constant of the switch type. The cast
                            // keeps the bit pattern, so the label matches the int the native call
                            // returns.
                            case unchecked((int)E_ACTIVATION_MANUAL_CANCEL):
                                m_ownership = Status.UserCanceled;
                                break;

                            default:
                                break;
                        }
                        // E_ACTIVATION_MANUAL_CANCEL is negative as an int, so this test never
                        // overwrites UserCanceled. Any other failure leaves m_ownership at its
                        // earlier value; NotCurrent, for example, stays NotCurrent.
                        if (result >= 0)
                        {
                            m_ownership = Status.Okay;
                        }
                        break;
                    }
                default:
                    break;
            }

            // Logs the final m_ownership, whichever branch was taken.
            SyveNor.Utils.AddToStackTrace("eSeller_Activate2", "Current Owner is Okay " + m_ownership.ToString(), "", "", "");
        }

        /// <summary>
        /// Shows an instruction box, then runs manual activation only if eSellerInstall returns a
        /// nonnegative value, with a title preface ending in CRLF and no other options. The manual
        /// result is only logged. m_ownership is taken from a fresh eSellerValidate, so it reflects
        /// the activation check rather than this call's code. If eSellerInstall fails, m_ownership
        /// is unchanged.
        /// </summary>
        private void eSellerManual(string publisherID, string activationID, string serialNumber, string PublisherKey)
        {
            MessageBox.Show("Choose a Reason for your activation and click on OK.");
            int result = eSellerInstall();
            if (result >= 0)
            {
                result = eWeb_ManualActivateSerialNumberCS(publisherID, activationID, serialNumber, "License Key Description:" + "\r\n",
                            null);
                Log.LogThis("eSeller_Manual:authorizeing:" + publisherID + "    " + activationID + "   " + serialNumber + " "
                    + ErrorCodeToString((uint)result), eloglevel.info);
                m_ownership = eSellerValidate(publisherID, activationID, PublisherKey, serialNumber);
            }
        }

        /// <summary>
        /// Asks two Yes/No questions before deactivating, and No on either one returns UserCanceled
        /// without touching m_ownership. A negative eSellerInstall result returns NoEsellerLibrary.
        /// Otherwise the deactivation code is only logged, and the caller receives a fresh
        /// eSellerValidate status, which is also stored in m_ownership.
        /// </summary>
        public static Status eSellerDeactivate(string publisherID, string activationID, string serialNumber,
            string PublisherKey)
        {
            DialogResult dResult = MessageBox.Show("Are you sure you want to deactivate?",
                                       "Question",
                                       MessageBoxButtons.YesNo,
                                       MessageBoxIcon.Question);
            if (dResult == DialogResult.Yes) // Check for yes
            {
                dResult = MessageBox.Show("You are already registered on another computer." + "\r\n" +
                                        "Deactivating this license will remove your activation from the other computer.",
                                        "Warning",
                                        MessageBoxButtons.YesNo,
                                        MessageBoxIcon.Question);
                if (dResult == DialogResult.Yes) // Check for yes
                {
                    // eSellerInstall runs only after both confirmations, so declining makes no
                    // native call at all.
                    int result = eSellerInstall();
                    if (result >= 0)
                    {
                        result = eWeb_DeactivateSerialNumberCS(publisherID, activationID, serialNumber, true);
                        Log.LogThis("eSeller_Deactivate: " + publisherID + "    " + activationID + "   " + serialNumber + " "
                            + ErrorCodeToString((uint)result), eloglevel.info);
                        m_ownership = eSellerValidate(publisherID, activationID, PublisherKey, serialNumber);
                        // The caller sees the re-validated status after deactivation, not the
                        // deactivation code itself.
                        return m_ownership;
                    }
                    return (Status.NoEsellerLibrary);
                }
            }
            return (Status.UserCanceled);
        }

        /// <summary>
        /// Confirms the serial number online after a nonnegative eSellerInstall. The result is only
        /// logged and does not change m_ownership.
        /// </summary>
        private void eSellerConfirm(string publisherID, string serialNumber)
        {
            int result = eSellerInstall();
            if (result >= 0)
            {
                result = eWeb_ConfirmSerialNumberCS(publisherID, serialNumber, true);
                Log.LogThis("eSeller_Confirm:" + publisherID + "  " + serialNumber + " "
                    + ErrorCodeToString((uint)result), eloglevel.info);
            }
        }

        /// <summary>
        /// These wrappers pass their arguments unchanged to the matching native functions.
        /// eSellerValidate goes through eWeb_ValidateActivation and eWeb_DateActivation.
        /// </summary>
        private static bool eWeb_IsSystemCompatible()
        {
            return eWeb_IsSystemCompatibleCS();
        }
        private int eWeb_PurchaseEx(string szEsellerID, string szPreviewID, string szLayoutCertificate,
           byte[] bypPrefillData, ref byte[] byppResultData)
        {
            return eWeb_PurchaseExCS(szEsellerID, szPreviewID, szLayoutCertificate, bypPrefillData, ref byppResultData);
        }
        private static int eWeb_CheckForUpdateEx(string szEsellerID, string szPreviewID, string szLayoutCertificate,
            byte[] bypPrefillData, ref byte[] byppResultData)
        {
            return eWeb_CheckForUpdateExCS(szEsellerID, szPreviewID, szLayoutCertificate, bypPrefillData, ref byppResultData);
        }

        private int eWeb_SilentCheckForUpdate(string szEsellerID, string szSkuRefNum, string szPreviewID,
            bool bAskToConnect, string szTrackingID)
        {
            return eWeb_SilentCheckForUpdateCS(szEsellerID, szSkuRefNum, szPreviewID, bAskToConnect, szTrackingID);
        }

        private static int eWeb_ValidateActivation(string szPublisherID, string szActivationID, string szSerialNumber)
        {
            return eWeb_ValidateActivationCS(szPublisherID, szActivationID, szSerialNumber);
        }

        /// <summary>
        /// Keeps the uint return so the day count is never reinterpreted as a signed value.
        /// </summary>
        private static uint eWeb_DateActivation(string szPublisherID, string szActivationID, string szSerialNumber)
        {
            return eWeb_DateActivationCS(szPublisherID, szActivationID, szSerialNumber);
        }

        private int eWeb_WebStoreURL(string szPublisherID, string szSkuRefNum, string szResultBuffer, int iResultBufferSize)
        {
            return eWeb_WebStoreURLCS(szPublisherID, szSkuRefNum, szResultBuffer, iResultBufferSize);
        }
        /// <summary>
        /// Both return the native values unchanged as int, with no conversion to a DateTime.
        /// </summary>
        public static int eSellerate_Today()
        {
            return eSellerate_TodayCS();
        }
        public static int eWeb_Today()
        {
            return eWeb_TodayCS();
        }

        /// <summary>
        /// Decides the Status in a fixed order: empty serial, offline serial check, eSellerInstall,
        /// online activation check, then the date window. Each stage returns as soon as it fails.
        /// It does not touch m_ownership itself; callers store what it returns.
        /// </summary>
        public static Status eSellerValidate(string publisherID, string activationID, string PublisherKey, string serialNumber)
        {
            SyveNor.Utils.AddToStackTrace("eSeller_Validate", "", "", "", "");

            if (string.IsNullOrEmpty(serialNumber))
            {
                SyveNor.Utils.AddToStackTrace("eSeller_Validate", "Serial Number is empty", "", "", "");
                return (Status.NoSerialNumber);
            }

            // The int result is reinterpreted as uint and logged as that many days after the base
            // date. Zero means the serial number was rejected for publisherKey.
            uint DateSerial = (uint)eSellerate_ValidateSerialNumberCS(serialNumber, null, null, PublisherKey);
            SyveNor.Utils.AddToStackTrace("eSeller_Validate", "DateSerial", "", new DateTime(2000, 1, 1).AddDays(DateSerial).ToString(), "");
            if (DateSerial == 0)
            {
                return (Status.NoSerialNumber);
            }

            int result = eSellerInstall();
            // eSellerInstall gates both online calls below; a negative result skips them and falls
            // through to NoEsellerLibrary.
            if (result >= 0)
            {
                result = eWeb_ValidateActivation(publisherID, activationID, serialNumber);
                SyveNor.Utils.AddToStackTrace("eSeller_Validate", "", "", ErrorCodeToString((uint)result) + " " + result.ToString("X", CultureInfo.CurrentCulture), "");

                // E_VALIDATEACTIVATION_MACHINE_MATCH (0x20050001) is nonnegative and passes.
                // E_VALIDATEACTIVATION_MACHINE_MISMATCH (0xE0050000) is negative and becomes
                // NotActivated in the switch below.
                if (result >= 0)
                {
                    DateSerial = eWeb_DateActivation(publisherID, activationID, serialNumber);
                    SyveNor.Utils.AddToStackTrace("eSeller_Validate", "DateActivation", "", new DateTime(2000, 1, 1).AddDays(DateSerial).ToString(), "");
                    // SyveNor.Utils.WebDateProp supplies the reference day, measured from the same
                    // base date as the activation day.
                    TimeSpan sinceBase = SyveNor.Utils.WebDateProp.Subtract(new DateTime(2000, 1, 1));
                    // Accepts an activation up to 30 days before the reference day, inclusive.
                    // With activation day 8000 and reference day 8025, 8030 >= 8025 gives Okay;
                    // with reference day 8031, 8030 < 8031 gives NotCurrent. The int cast
                    // truncates TotalDays, so a partial reference day does not count.
                    if (DateSerial + 30u >= (int)sinceBase.TotalDays)
                    {
                        return Status.Okay;
                    }
                    return Status.NotCurrent;
                }

                // Only the two activation-key codes map to InvalidActivationKey, which
                // eSellerActivate then retries. Every other negative code, machine mismatch
                // included, becomes NotActivated, which eSellerActivate also retries.
                switch ((uint)result)
                {
                    case E_ACTIVATION_INVALID_ACTIVATION_KEY:
                    case E_ACTIVATION_UNKNOWN_ACTIVATION_KEY:
                        return Status.InvalidActivationKey;

                    default:
                        return Status.NotActivated;
                }
            }
            return (Status.NoEsellerLibrary);
        }


    }

}
