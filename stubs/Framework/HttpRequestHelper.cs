// Stands in for the maker's framework (GALREVAN.Framework) and its sign-in service, which can't be
// had here: the caller's application is taken from the X-Application-Id request header.
using Microsoft.AspNetCore.Http;

namespace GALREVAN.Framework.Common;

public class RequestActor
{
    public Guid ApplicationId { get; set; }
}

public interface IHttpRequestHelper
{
    RequestActor GetActor(HttpContext context);
}

public class HttpRequestHelper : IHttpRequestHelper
{
    public RequestActor GetActor(HttpContext context)
    {
        Guid.TryParse(context.Request.Headers["X-Application-Id"], out var applicationId);
        return new RequestActor { ApplicationId = applicationId };
    }
}
