/*
 * Carries the body for creating a sequence. Data annotations require Code, Name and Implementation
 * and cap the string lengths, while NumberNext, NumberIncrement and Padding carry no range limits
 * here.
 */
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.BaseService.Sequence.Apis.Models;

public class SequenceRequestModel
{
    [Required, StringLength(100)]
    public virtual string Code { get; set; }

    [Required, StringLength(1024)]
    public virtual string Name { get; set; }

    [Required, StringLength(100)]
    public virtual string Implementation { get; set; }
    public virtual bool IsActive { get; set; }

    [StringLength(100)]
    public virtual string? Prefix { get; set; }

    [StringLength(100)]
    public virtual string? Suffix { get; set; }
    public virtual int NumberNext { get; set; }
    public virtual int NumberIncrement { get; set; }
    public virtual int Padding { get; set; }
}
