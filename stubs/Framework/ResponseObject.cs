// Stands in for the maker's framework (GALREVAN.Framework), which can't be had here.
namespace GALREVAN.Framework.ApiUtils.Responses;

public class ResponseObject<T>
{
    public T Data { get; set; }
    public string Message { get; set; }
}
