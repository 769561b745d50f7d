/*
 * Response shapes for a saved sequence's id and its next number.
 */
namespace GALREVAN.BaseService.Business.Sequence.Models;

public class SequenceCreatedResponseModel
{
    public Guid Id { get; set; }
}

public class NextSequenceModel
{
    public string NextSequence { get; set; }
}
