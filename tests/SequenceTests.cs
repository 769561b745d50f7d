/*
 * Exercises both programs over HTTP through in-memory test hosts. The abstract base holds the jobs
 * both programs share and is bound to each program by its entry type; the subclasses add cases
 * that only one program has. Each client sends its own application id header. Tests in this
 * assembly run one at a time.
 */
using System.Net;
using System.Net.Http.Json;
using System.Text.Json;
using GALREVAN.BaseService;
using Microsoft.AspNetCore.Mvc.Testing;
using Xunit;
using ResPartnersController = GALREVAN.ResPartners.Apis.Controllers.SequenceController;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GALREVAN.Tests;

// The jobs that both programs serve, each client a new application.
public abstract class SequenceTests<T>(WebApplicationFactory<T> factory) : IClassFixture<WebApplicationFactory<T>> where T : class
{
    /// <summary>
    /// xUnit builds a new class instance for each test, so each test gets its own client and
    /// application id.
    /// </summary>
    protected readonly HttpClient _client = NewApplication(factory);

    protected static HttpClient NewApplication(WebApplicationFactory<T> factory)
    {
        var client = factory.CreateClient();
        // The request helper reads this header as the caller's application.
        client.DefaultRequestHeaders.Add("X-Application-Id", Guid.NewGuid().ToString());
        return client;
    }

    /// <summary>
    /// Posts a sequence that starts at 7, steps by 3 and pads to 4 digits; prefix picks the v1 or
    /// api/v1 route.
    /// </summary>
    protected async Task<string> Create(string prefix = "v1", bool isActive = true)
    {
        var response = await _client.PostAsJsonAsync($"{prefix}/sequence", new
        {
            Code = "INV", Name = "Invoices", Implementation = "test", IsActive = isActive,
            Prefix = "INV-", Suffix = "/A", NumberNext = 7, NumberIncrement = 3, Padding = 4
        });
        return (await Body(response, HttpStatusCode.OK)).GetProperty("data").GetProperty("id").GetString();
    }

    protected async Task<string> Next(string path, HttpClient client = null)
    {
        var response = await (client ?? _client).GetAsync(path);
        return (await Body(response, HttpStatusCode.OK)).GetProperty("data").GetProperty("nextSequence").GetString();
    }

    /// <summary>
    /// Asserts the status before parsing, so a wrong status fails here first.
    /// </summary>
    protected static async Task<JsonElement> Body(HttpResponseMessage response, HttpStatusCode status)
    {
        Assert.Equal(status, response.StatusCode);
        return await response.Content.ReadFromJsonAsync<JsonElement>();
    }

    [Fact]
    public async Task CreateThenNextByIdFormatsAndAdvances()
    {
        var id = await Create();
        // Counter 7 padded to 4 digits gives INV-0007/A, and the call advances the counter by 3 to
        // 10.
        Assert.Equal("INV-0007/A", await Next($"v1/sequence/next/{id}"));
        Assert.Equal("INV-0010/A", await Next($"v1/sequence/next/{id}"));
    }

    [Fact]
    public async Task NextByCodeAdvances()
    {
        await Create();
        Assert.Equal("INV-0007/A", await Next("v1/sequence/next/by-code/INV"));
        Assert.Equal("INV-0010/A", await Next("v1/sequence/next/by-code/INV"));
    }
}

/// <summary>
/// The entry type's assembly decides which program the factory starts; here it is BaseService.
/// </summary>
public class BaseServiceTests(WebApplicationFactory<BaseServiceDbContext> factory) : SequenceTests<BaseServiceDbContext>(factory)
{
    [Fact]
    public async Task PreviewByCodeDoesNotAdvanceOnEitherRoute()
    {
        await Create("api/v1");
        // Both preview routes return 7, so neither one advanced the counter.
        Assert.Equal("INV-0007/A", await Next("v1/sequence/next/by-code-without-update/INV"));
        Assert.Equal("INV-0007/A", await Next("api/v1/sequence/next/by-code-without-update/INV"));
    }

    [Fact]
    public async Task InactiveCodeAnswers400WithMessage()
    {
        // The inactive row fails the IsActive filter, so the lookup throws and its message comes
        // back with 400.
        await Create(isActive: false);
        var body = await Body(await _client.GetAsync("v1/sequence/next/by-code/INV"), HttpStatusCode.BadRequest);
        Assert.Equal("Sequence not found", body.GetProperty("message").GetString());
    }

    [Fact]
    public async Task CreateWithoutCodeAnswers400()
    {
        await Body(await _client.PostAsJsonAsync("v1/sequence", new { Name = "Invoices", Implementation = "test" }), HttpStatusCode.BadRequest);
    }

    [Fact]
    public async Task OtherApplicationReachesSequenceOnlyThroughApplicationIdQuery()
    {
        var id = await Create();
        var other = NewApplication(factory);
        // This client's application does not match the row's, so the lookup fails.
        await Body(await other.GetAsync($"v1/sequence/next/{id}"), HttpStatusCode.BadRequest);
        var owner = _client.DefaultRequestHeaders.GetValues("X-Application-Id").Single();
        // Naming the owner in the query reaches the row, and it still gives 7 because the failed
        // call advanced nothing.
        Assert.Equal("INV-0007/A", await Next($"api/v1/sequence/next/{id}?applicationId={owner}", other));
    }

    [Fact]
    public async Task RacingCallsNeverGetTheSameNumber()
    {
        await Create();
        // Eight requests race on one counter; the ones that fail are dropped, and the numbers the
        // rest got must all differ.
        var responses = await Task.WhenAll(Enumerable.Range(0, 8).Select(_ => _client.GetAsync("v1/sequence/next/by-code/INV")));
        var numbers = await Task.WhenAll(responses.Where(r => r.IsSuccessStatusCode).Select(r => Body(r, HttpStatusCode.OK)));
        Assert.Equal(numbers.Length, numbers.Select(n => n.GetProperty("data").GetProperty("nextSequence").GetString()).Distinct().Count());
    }
}

public class ResPartnersTests(WebApplicationFactory<ResPartnersController> factory) : SequenceTests<ResPartnersController>(factory)
{
    [Fact]
    public async Task BaseServiceOnlyRoutesAreNotServed()
    {
        // ResPartners serves neither the api/v1 routes nor the preview route, so both answer 404.
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("api/v1/sequence/next/by-code/INV")).StatusCode);
        Assert.Equal(HttpStatusCode.NotFound, (await _client.GetAsync("v1/sequence/next/by-code-without-update/INV")).StatusCode);
    }
}
