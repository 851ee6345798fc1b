namespace Belvivex.App.Proxies
{
    /// <summary>
    /// Texts, log lines and fixed values of the licence service (A.I). Plain texts: the original table was not
    /// part of the source. Log lines are written in English like the other log lines of the program.
    /// </summary>
    internal static class My
    {
        public const string Common_F = "N";
        public const string LicenseApiPaths_DesktopValidationPath = "/api/license/desktop/validate";
        public const string LicenseEx_ErrorEnsuringLicense = "[LICENSE] Error ensuring license: ";
        public const string LicenseEx_NoCachedLicenseOrCachedLicenseIsInvalid = "[LICENSE] No cached license or cached license is invalid";
        public const string LicenseEx_ServerUnreachableFallbackNotAllowed = "[LICENSE] Server unreachable fallback not allowed: ";
        public const string LicenseServiceEx_AccessDenied = "دسترسی به سرور مجوز رد شد.";
        public const string LicenseServiceEx_AuthenticationError = "خطای احراز هویت در سرور مجوز.";
        public const string LicenseServiceEx_CachedLicenseExpired = "[LICENSE] Cached license expired";
        public const string LicenseServiceEx_CachedLicenseNoRemainingDaysPrefix = "مجوز ذخیره شده ";
        public const string LicenseServiceEx_CachedLicenseNoRemainingDaysSuffix = " روز مانده ندارد";
        public const string LicenseServiceEx_CachedLoginUserInLocalSettings = "[LICENSE] Cached login user in local settings";
        public const string LicenseServiceEx_CannotConnectToLicenseValidationServer = "اتصال به سرور بررسی مجوز برقرار نشد.";
        public const string LicenseServiceEx_ClearLicenseNonceTimestampMismatchReplayed = "[LICENSE] Clear license nonce timestamp mismatch replayed";
        public const string LicenseServiceEx_ClearLicenseResponseInvalidOrUnsigned = "[LICENSE] Clear license response invalid or unsigned";
        public const string LicenseServiceEx_ClearLicenseRevokedStatusCode = "[LICENSE] Clear license revoked status code";
        public const string LicenseServiceEx_ClearingLocalCacheAsPrecaution = "[LICENSE] Clearing local cache as precaution";
        public const string LicenseServiceEx_CodeCloseError = ")";
        public const string LicenseServiceEx_CorruptedLicenseDataCannotDeserialize = "[LICENSE] Corrupted license data cannot deserialize";
        public const string LicenseServiceEx_DatabaseEmptyNoLicenseFound = "[LICENSE] Database empty no license found";
        public const string LicenseServiceEx_Empty = "";
        public const string LicenseServiceEx_EmptyPayload = "[LICENSE] Empty payload";
        public const string LicenseServiceEx_ErrorInspectingSignedResponse = "[LICENSE] Error inspecting signed response: ";
        public const string LicenseServiceEx_ErrorInvalidatingUrlConfigCache = "[LICENSE] Error invalidating url config cache: ";
        public const string LicenseServiceEx_ErrorLoadingPrivateKey = "[LICENSE] Error loading private key: ";
        public const string LicenseServiceEx_ErrorLoadingPublicKey = "[LICENSE] Error loading public key: ";
        public const string LicenseServiceEx_ErrorParsingServerError = "[LICENSE] Error parsing server error: ";
        public const string LicenseServiceEx_ErrorReadingLicenseFromLocalDb = "[LICENSE] Error reading license from local db: ";
        public const string LicenseServiceEx_ErrorReadingMaxMobileUsersFromCache = "[LICENSE] Error reading max mobile users from cache: ";
        public const string LicenseServiceEx_ErrorRevokingLicense = "[LICENSE] Error revoking license: ";
        public const string LicenseServiceEx_ErrorSavingLoginUserToLocalSettings = "[LICENSE] Error saving login user to local settings: ";
        public const string LicenseServiceEx_ErrorSigningResponse = "[LICENSE] Error signing response: ";
        public const string LicenseServiceEx_ErrorVerifyingSignature = "[LICENSE] Error verifying signature: ";
        public const string LicenseServiceEx_ExceedingOfflineLimitPrefix = "بیش از حد مجاز بدون اتصال به سرور: ";
        public const string LicenseServiceEx_ExpiryCheck = "[LICENSE] Expiry check";
        public const string LicenseServiceEx_FailedDeserializePayload = "[LICENSE] Failed deserialize payload: ";
        public const string LicenseServiceEx_HardwareIdMismatchLicenseNotForThisMachine = "[LICENSE] Hardware id mismatch license not for this machine";
        public const string LicenseServiceEx_HttpErrorValidatingLicense = "خطای ارتباط در بررسی مجوز.";
        public const string LicenseServiceEx_InvalidLicenseRequest = "درخواست مجوز نامعتبر است.";
        public const string LicenseServiceEx_InvalidOrMissingSignatureServerResponse = "[LICENSE] Invalid or missing signature server response";
        public const string LicenseServiceEx_InvalidParametersVerifySignatureReturnsFalse = "[LICENSE] Invalid parameters verify signature returns false";
        public const string LicenseServiceEx_InvalidSignedEnvelopeFormat = "[LICENSE] Invalid signed envelope format";
        public const string LicenseServiceEx_LastServerCheckPerformedPrefix = "آخرین بررسی با سرور: ";
        public const string LicenseServiceEx_LicenseExpiredMessage = "مجوز برنامه منقضی شده است.";
        public const string LicenseServiceEx_LicenseExpiredOnServerRemovingFromCache = "[LICENSE] License expired on server removing from cache";
        public const string LicenseServiceEx_LicenseInfoMissing = "[LICENSE] License info missing";
        public const string LicenseServiceEx_LicenseInfoNull = "[LICENSE] License info null";
        public const string LicenseServiceEx_LicenseInfoNullClearingLocalCache = "[LICENSE] License info null clearing local cache";
        public const string LicenseServiceEx_LicenseLacksServerSignature = "[LICENSE] License lacks server signature";
        public const string LicenseServiceEx_LicenseNotForThisDevice = "این مجوز برای این دستگاه نیست.";
        public const string LicenseServiceEx_LicenseServerError = "خطای سرور مجوز.";
        public const string LicenseServiceEx_LicenseServerNotFound = "سرور مجوز پیدا نشد.";
        public const string LicenseServiceEx_LicenseServerResponseTimeout = "زمان پاسخ سرور مجوز به پایان رسید.";
        public const string LicenseServiceEx_LicenseServerReturnedErrorStatusCode = "[LICENSE] License server returned error status code: ";
        public const string LicenseServiceEx_LicenseServerServiceUnavailable = "سرویس مجوز در دسترس نیست.";
        public const string LicenseServiceEx_LicenseSignatureInvalidBase64 = "[LICENSE] License signature invalid base64";
        public const string LicenseServiceEx_LicenseValidatedCachedRoundTip = "[LICENSE] License validated cached round tip";
        public const string LicenseServiceEx_LocalLicenseDbReadErrorPasswordRequired = "[LICENSE] Local license db read error password required: ";
        public const string LicenseServiceEx_LocalLicenseExpired = "[LICENSE] Local license expired";
        public const string LicenseServiceEx_LocalLicenseNotAvailable = "[LICENSE] Local license not available";
        public const string LicenseServiceEx_LocalLicenseServerValidationRequired = "[LICENSE] Local license server validation required";
        public const string LicenseServiceEx_LocalLicenseTamperedSignatureInvalid = "[LICENSE] Local license tampered signature invalid";
        public const string LicenseServiceEx_LocalLicenseValid = "[LICENSE] Local license valid";
        public const string LicenseServiceEx_Message = "پیام: ";
        public const string LicenseServiceEx_NonceMismatchWasReplayed = "[LICENSE] Nonce mismatch was replayed";
        public const string LicenseServiceEx_PrivateKeyNotLoadedNoSigning = "[LICENSE] Private key not loaded no signing";
        public const string LicenseServiceEx_RequireServerRevalidation = "[LICENSE] Require server revalidation";
        public const string LicenseServiceEx_ResourcePrivateKeyFileName = "license_client_private.pem";
        public const string LicenseServiceEx_ResourcePrivateKeyNotFound = "[LICENSE] Resource private key not found";
        public const string LicenseServiceEx_ResourcePublicKeyFileName = "license_server_public.pem";
        public const string LicenseServiceEx_ResourcePublicKeyNotFound = "[LICENSE] Resource public key not found";
        public const string LicenseServiceEx_ResponseValidationFailed = "پاسخ سرور مجوز تایید نشد.";
        public const string LicenseServiceEx_ServerRespondedLicenseInvalidClearingCache = "[LICENSE] Server responded license invalid clearing cache";
        public const string LicenseServiceEx_ServerReturnedLicenseInvalidMessage = "[LICENSE] Server returned license invalid message";
        public const string LicenseServiceEx_ServerSignatureVerificationFailed = "[LICENSE] Server signature verification failed: ";
        public const string LicenseServiceEx_SignatureVerificationFailedCannotTrustResponse = "[LICENSE] Signature verification failed cannot trust response: ";
        public const string LicenseServiceEx_SignatureVerificationFailedInvalidSignature = "[LICENSE] Signature verification failed invalid signature: ";
        public const string LicenseServiceEx_SignatureVerificationFailedLicenseCacheInvalid = "[LICENSE] Signature verification failed license cache invalid: ";
        public const string LicenseServiceEx_SystemTimeChangedLocalLicenseTampered = "[LICENSE] System time changed local license tampered";
        public const string LicenseServiceEx_TimestampMismatchResponseWasReplayed = "[LICENSE] Timestamp mismatch response was replayed";
        public const string LicenseServiceEx_TooManyRequests = "درخواست های بیش از حد به سرور مجوز.";
        public const string LicenseServiceEx_UnexpectedErrorLicenseServerError = "خطای پیش بینی نشده سرور مجوز (کد ";
        public const string LicenseServiceEx_UnexpectedErrorValidatingLicense = "خطای پیش بینی نشده در بررسی مجوز.";
        public const string License_DaysPersian = " روز ";
        public const string License_ErrorCheckingExpiraryWarning = "[LICENSE] Error checking expirary warning: ";
        public const string License_ErrorResolvingServerSettings = "[LICENSE] Error resolving server settings: ";
        public const string License_OnDatePassed = "دیگر به پایان می رسد (تاریخ پایان: ";
        public const string License_PhoneFormat = "09#########";
        public const string License_PleaseFixLicense = "). لطفا برای تمدید مجوز اقدام کنید.";
        public const string License_PleaseRenew = "). لطفا مجوز را تمدید کنید.";
        public const string License_PropPhoneNumber = "PhoneNumber";
        public const string License_WarningExpiringDays = "اعتبار مجوز برنامه تا ";
    }
}
