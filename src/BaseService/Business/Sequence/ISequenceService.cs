/*
 * Declares the sequence operations: saving one under an application, and reading its next
 * formatted number by id or by code.
 */
using GALREVAN.BaseService.Business.Sequence.Models;

namespace GALREVAN.BaseService.Business.Sequence;

public interface ISequenceService
{
    Task<SequenceCreatedResponseModel> SaveAsync(Guid applicationId, Entities.Sequence sequence, bool isNew);

    Task<NextSequenceModel> GetNextSequenceById(Guid applicationId, Guid id);

    Task<NextSequenceModel> GetNextSequenceByCode(Guid applicationId, string code, bool updateNextNumber = true);
}
