namespace Belvivex.App.Modules.TaxModule.Services;

/// <summary>
/// مدل نتیجه ارسال فاکتور به سامانه مودیان
/// </summary>
public class SendResultDto
{
    /// <summary>
    /// True for Success or Warning, and also when the inquiry returned nothing yet.
    /// </summary>
    public bool Success { get; set; }
    public string Message { get; set; } = string.Empty;
}
