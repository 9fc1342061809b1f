/*
 * Stand-in for the native e-commerce and licensing engine ewsWrap.dll, which can't be had here.
 * Built by gcc as libewsWrap.so beside the assemblies that import "ewsWrap.dll" (see ewsWrap.targets).
 * It holds only the entry points that ewsWrapCS calls. The engine reports itself installed, the store
 * answers every purchase unpaid, and the licence side refuses every serial, activation and deactivation.
 * Its dates are real: today, from the clock (UTC), as days since 2000-01-01.
 */
#include <stddef.h>
#include <time.h>

#define E_SDK_INSTALLED_ENGINE 0x20010001u
#define E_ENGINE_PURCHASE_NOTSUCCESSFUL 0xE0000004u
#define E_VALIDATEACTIVATION_MACHINE_MISMATCH 0xE0050000u
#define E_ACTIVATION_REQUEST_DENIED 0xE0A25012u
#define E_DEACTIVATION_NO_SUCH_ACTIVATION_KEY 0xE0D25010u

/* Days from 1970-01-01 to 2000-01-01. */
#define DAYS_1970_TO_2000 10957

int eSellerInstall(void)
{
	return (int)E_SDK_INSTALLED_ENGINE;
}

int eWeb_PurchaseCS(const char *szEsellerID, const char *szSkuRefNum, const char *szPreviewID,
	const char *szLayoutCertificate, const char *szTrackingID, const char *szAffiliateID,
	const char *szCouponID, const char *szActivationID, const char *szExtraData, char **serial)
{
	*serial = NULL;
	return (int)E_ENGINE_PURCHASE_NOTSUCCESSFUL;
}

int eWeb_ActivateSerialNumberCS(const char *szPublisherID, const char *szActivationID,
	const char *szSerialNumber, int bAskToConnect)
{
	return (int)E_ACTIVATION_REQUEST_DENIED;
}

/* Nothing was ever activated, so there is no activation to remove. */
int eWeb_DeactivateSerialNumberCS(const char *szPublisherID, const char *szActivationID,
	const char *szSerialNumber, int bAskToConnect)
{
	return (int)E_DEACTIVATION_NO_SUCH_ACTIVATION_KEY;
}

int eWeb_ValidateActivationCS(const char *szPublisherID, const char *szActivationID,
	const char *szSerialNumber)
{
	return (int)E_VALIDATEACTIVATION_MACHINE_MISMATCH;
}

unsigned int eWeb_DateActivationCS(const char *szPublisherID, const char *szActivationID,
	const char *szSerialNumber)
{
	return 0;
}

/* 0: no serial number is valid. */
int eSellerate_ValidateSerialNumberCS(const char *serialNumber, const char *nameBasedKey,
	const char *extraDataKey, const char *publisherKey)
{
	return 0;
}

int eWeb_TodayCS(void)
{
	return (int)(time(NULL) / 86400) - DAYS_1970_TO_2000;
}

int eSellerate_TodayCS(void)
{
	return eWeb_TodayCS();
}
