/*
 * Declares a sequence response model that has no members.
 */
namespace GALREVAN.BaseService.Sequence.Apis.Models;

public class SequenceResponseModel
{
}
