/*
 * Stores sequences and hands out their next numbers, matching only rows of the calling
 * application. Both lookups pass a filter to one helper, which formats the current counter and,
 * when asked, advances and saves it.
 */
using System.Linq.Expressions;
using GALREVAN.BaseService.Business.Sequence.Models;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService.Business.Sequence;

public class SequenceService(BaseServiceDbContext dbContext) : ISequenceService
{
    private readonly BaseServiceDbContext _dbContext = dbContext;

    public async Task<SequenceCreatedResponseModel> SaveAsync(Guid applicationId, Entities.Sequence sequence, bool isNew)
    {
        // The caller's application replaces any value in the body. Marking the entry Modified
        // makes the save update every column of the row with that id.
        sequence.ApplicationId = applicationId;
        _dbContext.Entry(sequence).State = isNew ? EntityState.Added : EntityState.Modified;
        await _dbContext.SaveChangesAsync();
        return new SequenceCreatedResponseModel { Id = sequence.Id };
    }

    public Task<NextSequenceModel> GetNextSequenceById(Guid applicationId, Guid id)
    {
        return GetNextSequence(s => s.ApplicationId == applicationId && s.Id == id, true);
    }

    public Task<NextSequenceModel> GetNextSequenceByCode(Guid applicationId, string code, bool updateNextNumber)
    {
        return GetNextSequence(s => s.ApplicationId == applicationId && s.Code == code && s.IsActive, updateNextNumber);
    }

    private async Task<NextSequenceModel> GetNextSequence(Expression<Func<Entities.Sequence, bool>> filter, bool updateNextNumber)
    {
        var sequence = await _dbContext.Sequences.FirstOrDefaultAsync(filter)
            ?? throw new KeyNotFoundException("Sequence not found");
        // For prefix INV-, counter 7, padding 4 and suffix /A, format D4 gives INV-0007/A.
        var next = new NextSequenceModel
        {
            NextSequence = sequence.Prefix + sequence.NumberNext.ToString("D" + sequence.Padding) + sequence.Suffix
        };
        if (updateNextNumber)
        {
            // The number returned is the one from before this step. A concurrent advance of the
            // same row makes the save throw.
            sequence.NumberNext += sequence.NumberIncrement;
            await _dbContext.SaveChangesAsync();
        }
        return next;
    }
}
