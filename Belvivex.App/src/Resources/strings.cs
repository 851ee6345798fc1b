/*
 * Keeps the Persian texts of the main window's backup and restore and of the cache start-up as
 * constants in two partial classes. Several entries are pieces meant for concatenation, and some
 * end with a colon and a space or with a newline so that the next part follows directly.
 */
namespace Belvivex.App.Resources
{
    /// <summary>
    /// Texts of the main window's backup and restore (FrmMain.Disbatch); plain Persian texts, the original
    /// table was not part of the source.
    /// </summary>
    internal static partial class strings
    {
        public const string AreYouSureToDo = "آیا مطمئن هستید که";
        public const string BackupProgress = "در حال پشتیبان گیری از پایگاه داده...";
        public const string Backup_Failed = "پشتیبان گیری انجام نشد.";
        /// <summary>
        /// Ends with a newline, as RestoreOperationCompletedSuccessfully does, so any details
        /// appended after it start on a new line.
        /// </summary>
        public const string Backup_Operation_Completed_Successfully2 = "پشتیبان گیری با موفقیت انجام شد.\n";
        public const string CreateBackup = "پشتیبان گیری";
        public const string Database = "پایگاه داده";
        public const string Error = "خطا";
        public const string Message = "پیام";
        /// <summary>
        /// Ends with a colon and a space so an error message can be appended after it.
        /// </summary>
        public const string Mistake = "خطا: ";
        /// <summary>
        /// Holds the Persian semicolon character, whatever the name says.
        /// </summary>
        public const string Pre_Colon = "؛";
        public const string Ready = "آماده";
        public const string RestoreDatabase = "بازیابی پایگاه داده";
        public const string RestoreOperationCompletedSuccessfully = "بازیابی با موفقیت انجام شد.\n";
        public const string RestoreProgress = "در حال بازیابی پایگاه داده...";
        public const string Save = "ذخیره";
        public const string SelectBackupFileToRestore = "فایل پشتیبان را انتخاب کنید";
        public const string To = "در";
        public const string WarningMessageToRestoreDatabase = "با بازیابی، اطلاعات فعلی پایگاه داده با اطلاعات فایل پشتیبان جایگزین می شود. ادامه می دهید؟";
        public const string restorenolocal = "بازیابی فقط روی رایانه ای که سرور پایگاه داده روی آن است ممکن است.";
    }

    /// <summary>Texts of the cache start-up (CacheInitializer); plain Persian texts.</summary>
    internal static partial class Resources
    {
        /// <summary>
        /// Entries in this class that end with a colon and a space take a count or an exception
        /// message after them.
        /// </summary>
        public const string AccDocTypesCacheItemSayisi = "تعداد انواع سند در حافظه: ";
        public const string BazenYenileniyor = "در حال بارگذاری دوباره...";
        public const string CacheSistemBasariylaBaslatildi = "اطلاعات پایه بارگذاری شد.";
        public const string CacheSistemBaslatiliyor = "در حال بارگذاری اطلاعات پایه...";
        public const string CacheSistemBaslatmaHatasi = "خطا در بارگذاری اطلاعات پایه: ";
        public const string CacheSistemiBaslatilmadi = "اطلاعات پایه بارگذاری نشد.";
        public const string CacheSistemiHenuzBaslatilmadi = "اطلاعات پایه هنوز بارگذاری نشده است.";
        public const string CacheYenilenirkenHataOlustu = "خطا در بارگذاری دوباره اطلاعات پایه: ";
        /// <summary>
        /// This entry and the next hold identical text, so either name shows the same message.
        /// </summary>
        public const string CacheleriBasariylaYenilendi = "اطلاعات پایه دوباره بارگذاری شد.";
        public const string CaheleriBasariylaYenilendi = "اطلاعات پایه دوباره بارگذاری شد.";
        public const string Hata = "خطا";
        public const string UygulamaBaslatmaSirasindaBirHataOlustu = "خطا در راه اندازی برنامه: ";
        public const string UygulamaKapatmakIstiyormuSunuz = "آیا برنامه بسته شود؟";
        public const string UyulamaBaslatmaSirasindaBeklenmeyenBirHataOlustu = "خطای پیش بینی نشده در راه اندازی برنامه: ";
    }
}
