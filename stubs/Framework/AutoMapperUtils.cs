// Stands in for the maker's framework (GALREVAN.Framework), which can't be had here.
using AutoMapper;

namespace GALREVAN.Framework.ApiUtils.Utils;

public static class AutoMapperUtils
{
    // Leaves a destination member alone where its source member is null.
    public static IMapper GetIgnoreNullMapper<TSource, TDestination>()
    {
        return new MapperConfiguration(cfg => cfg.CreateMap<TSource, TDestination>()
            .ForAllMembers(o => o.Condition((source, destination, member) => member != null)))
            .CreateMapper();
    }
}
