/*
 * Carries the outcome of a service call. Success sets IsSuccess and Data, while Failure clears
 * IsSuccess and sets a message and an optional status code, so callers check IsSuccess before
 * reading Data or ErrorMessage.
 */
namespace Belvivex.App.Services.ops.Calendar;

public class ServiceResponse<T>
{
    private bool _isSuccess;
    public bool IsSuccess
    {
        get { return _isSuccess; }
        set { _isSuccess = value; }
    }

    private T? _data;
    public T? Data
    {
        get { return _data; }
        set { _data = value; }
    }

    private string? _errorMessage;
    public string? ErrorMessage
    {
        get { return _errorMessage; }
        set { _errorMessage = value; }
    }

    /// <summary>
    /// Null after Success, and also null when Failure is called without a code.
    /// </summary>
    private int? _statusCode;
    public int? StatusCode
    {
        get { return _statusCode; }
        set { _statusCode = value; }
    }

    public static ServiceResponse<T> Success(T data) => new() { IsSuccess = true, Data = data };

    public static ServiceResponse<T> Failure(string errorMessage, int? statusCode = null) =>
        new() { IsSuccess = false, ErrorMessage = errorMessage, StatusCode = statusCode };
}
