/*
 * Runs before each action it is applied to and asks MobileUserLimitChecker whether the request may
 * proceed; a denied request gets a 403 carrying the checker's message.
 */
using Belvivex.Core.Constants;
using Belvivex.MobileService.Services;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Filters;

namespace Belvivex.MobileService.Filters;

public class MobileUserLimitFilter : IAsyncActionFilter
{
    private readonly MobileUserLimitChecker _limitChecker;

    public MobileUserLimitFilter(MobileUserLimitChecker limitChecker)
    {
        _limitChecker = limitChecker;
    }

    public async Task OnActionExecutionAsync(ActionExecutingContext context, ActionExecutionDelegate next)
    {
        var (allowed, limitMessage) = await _limitChecker.CheckAsync();
        if (!allowed)
        {
            // Setting Result and returning without calling next short-circuits the pipeline, so
            // the action never runs.
            context.Result = new ObjectResult(new { error = AppConstants.LicenseLimitExceeded, message = limitMessage }) { StatusCode = 403 };
            return;
        }
        await next();
    }
}
