/*
 * Exposes versioned HTTP endpoints, reachable under both the v{version} and api/v{version}
 * prefixes, for creating a sequence and reading its next value. Each action hands a lambda to the
 * base class's ExecuteFunction, which supplies the acting user and an optional application id and
 * returns the lambda's result as the action's response. Every lambda resolves the application id
 * the same way and then delegates to the sequence service, which holds the sequence logic.
 */
using System;
using System.Threading.Tasks;
using AutoMapper;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.BaseService.Business.Sequence.Models;
using GALREVAN.BaseService.Sequence.Apis.Models;
using GALREVAN.Framework.ApiUtils.Controllers;
using GALREVAN.Framework.ApiUtils.Responses;
using GALREVAN.Framework.ApiUtils.Utils;
using GALREVAN.Framework.Common;

namespace GALREVAN.BaseService.Sequence.Apis.Controllers;

[ApiVersion("1.0")]
[Route("v{api-version:apiVersion}/sequence")]
[Route("api/v{api-version:apiVersion}/sequence")]
[ApiController]
public class SequenceController : ApiControllerBase
{
    /// <summary>
    /// The injected service that every action delegates to; it is assigned only in the constructor.
    /// </summary>
    private readonly ISequenceService _sequenceService;
    public SequenceController(
        ISequenceService sequenceService,
        IHttpRequestHelper httpRequestHelper,
        ILogger<SequenceController> logger
        ) : base(httpRequestHelper, logger)
    {
        _sequenceService = sequenceService;
    }


    [HttpPost]
    [ProducesResponseType(typeof(ResponseObject<SequenceCreatedResponseModel>), StatusCodes.Status200OK)]
    public async Task<IActionResult> Create([FromBody] SequenceRequestModel model)
    {
        return await ExecuteFunction(async (actor, applicationId) =>
        {
            // An application id passed in by ExecuteFunction takes precedence; only when it is
            // null does the actor's own ApplicationId scope the call.
            var appId = applicationId ?? actor.ApplicationId;
            // Builds the ignore-null mapper from the request model to the Sequence entity; the
            // model is then mapped and saved under appId with true as the final argument.
            var mapper = AutoMapperUtils.GetIgnoreNullMapper<SequenceRequestModel, GALREVAN.BaseService.Entities.Sequence>();
            return await _sequenceService.SaveAsync(appId, mapper.Map<SequenceRequestModel, GALREVAN.BaseService.Entities.Sequence>(model), true);

        });
    }

    [HttpGet("next/{id}")]
    [ProducesResponseType(typeof(ResponseObject<NextSequenceModel>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetNextSequenceById(Guid id)
    {
        return await ExecuteFunction(async (actor, applicationId) =>
        {
            var appId = applicationId ?? actor.ApplicationId;
            return await _sequenceService.GetNextSequenceById(appId, id);
        });
    }

    [HttpGet("next/by-code/{code}")]
    [ProducesResponseType(typeof(ResponseObject<NextSequenceModel>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetNextSequenceByCode(string code)
    {
        return await ExecuteFunction(async (actor, applicationId) =>
        {
            var appId = applicationId ?? actor.ApplicationId;
            // Passing true here is the sole difference from the without-update action below, which
            // passes false for the same code.
            return await _sequenceService.GetNextSequenceByCode(appId, code, true);
        });
    }

    [HttpGet("next/by-code-without-update/{code}")]
    [ProducesResponseType(typeof(ResponseObject<NextSequenceModel>), StatusCodes.Status200OK)]
    public async Task<IActionResult> GetNextSequenceByCodeWithoutUpdateNextNumber(string code)
    {
        return await ExecuteFunction(async (actor, applicationId) =>
        {
            var appId = applicationId ?? actor.ApplicationId;
            return await _sequenceService.GetNextSequenceByCode(appId, code, false);
        });
    }
}
