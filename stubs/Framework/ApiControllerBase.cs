// Stands in for the maker's framework (GALREVAN.Framework), which can't be had here.
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.Common;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;

namespace GALREVAN.Framework.ApiUtils.Controllers;

public abstract class ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger logger) : ControllerBase
{
    private readonly IHttpRequestHelper _httpRequestHelper = httpRequestHelper;
    private readonly ILogger _logger = logger;

    // Answers 200 with the callback's result, or 400 with the message of what it throws.
    protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestActor, Guid?, Task<T>> function)
    {
        try
        {
            var actor = _httpRequestHelper.GetActor(HttpContext);
            Guid? applicationId = Guid.TryParse(Request.Query["applicationId"], out var id) ? id : null;
            return Ok(new ResponseObject<T> { Data = await function(actor, applicationId) });
        }
        catch (Exception ex)
        {
            _logger.LogError(ex, "{Message}", ex.Message);
            return BadRequest(new ResponseObject<T> { Message = ex.Message });
        }
    }
}
