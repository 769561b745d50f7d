/*
 * Exposes HTTP endpoints that create sequences and read the next value of a sequence, looked up
 * either by Guid id or by code. Each action runs its work inside the base class's ExecuteFunction,
 * which supplies the caller (actor) and an optional application id to a lambda. Every action
 * resolves one application id the same way and passes it to ISequenceService, which does the
 * actual work.
 */
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.BaseService.Business.Sequence.Models;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Common;
using System;
using System.Threading.Tasks;
using GALREVAN.BaseService.Sequence.Apis.Models;

namespace GALREVAN.ResPartners.Apis.Controllers
{
  [ApiVersion("1.0")]
  [Route("v{api-version:apiVersion}/sequence")]
  [ApiController]
  public class SequenceController : ApiControllerBase
  {
    #region - Private members -

    /// <summary>
    /// The only dependency the three actions delegate to; each call is scoped by the resolved
    /// application id.
    /// </summary>
    private readonly ISequenceService _sequenceService;

    #endregion

    public SequenceController(ISequenceService sequenceService, IHttpRequestHelper httpRequestHelper, ILogger<SequenceController> logger)
      : base(httpRequestHelper, logger)
    {
      _sequenceService = sequenceService;
    }

    [HttpPost]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(ResponseObject<SequenceCreatedResponseModel>))]
    public async Task<IActionResult> Create([FromBody] SequenceRequestModel model)
    {
      return await ExecuteFunction(async (actor, applicationId) =>
      {
        // An application id supplied with the request wins; when it is null, the caller's own
        // ApplicationId is used instead.
        var appId = applicationId ?? actor.ApplicationId;
        // Converts the request body into a Sequence entity before it is saved.
        var entity = AutoMapperUtils.GetIgnoreNullMapper<SequenceRequestModel, GALREVAN.BaseService.Entities.Sequence>().Map<SequenceRequestModel, GALREVAN.BaseService.Entities.Sequence>(model);
        return await _sequenceService.SaveAsync(appId, entity, true);
      });
    }

    [HttpGet("next/{id}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(ResponseObject<NextSequenceModel>))]
    public async Task<IActionResult> GetNextSequenceById(Guid id)
    {
      return await ExecuteFunction(async (actor, applicationId) =>
      {
        var appId = applicationId ?? actor.ApplicationId;
        return await _sequenceService.GetNextSequenceById(appId, id);
      });
    }
    /// <summary>
    /// The literal "by-code" segment keeps this route apart from next/{id}, so a code is never
    /// bound as a Guid.
    /// </summary>
    [HttpGet("next/by-code/{code}")]
    [ProducesResponseType(StatusCodes.Status200OK, Type = typeof(ResponseObject<NextSequenceModel>))]
    public async Task<IActionResult> GetNextSequenceByCode(string code)
    {
      return await ExecuteFunction(async (actor, applicationId) =>
      {
        var appId = applicationId ?? actor.ApplicationId;
        return await _sequenceService.GetNextSequenceByCode(appId, code);
      });
    }
  }
}
