namespace Belvivex.App.Services.sp;

/// <summary>Result of a service call: success flag, message on failure, and the data.</summary>
public class ServiceResult<T>
{
    public bool Success { get; set; }
    public string? Message { get; set; }
    public T? Data { get; set; }

    public static ServiceResult<T> Ok(T data) => new() { Success = true, Data = data };
    public static ServiceResult<T> Fail(string? message) => new() { Success = false, Message = message };
}
