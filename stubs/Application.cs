// Stand-in for the application framework's DTO and application-service contracts
// (Volo.Abp.Application.*): the members that the module calls.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Volo.Abp.Application.Dtos
{
    public class EntityDto<TKey>
    {
        public TKey Id { get; set; }
    }

    public class PagedAndSortedResultRequestDto
    {
        public int SkipCount { get; set; }
        /// <summary>
        /// No bounds are checked here, unlike the framework's DTO, which rejects counts above its
        /// configured maximum.
        /// </summary>
        public int MaxResultCount { get; set; } = 10;
        public string Sorting { get; set; }
    }

    public class PagedResultDto<T>
    {
        public PagedResultDto(long totalCount, IReadOnlyList<T> items)
        {
            TotalCount = totalCount;
            Items = items;
        }

        public long TotalCount { get; }
        public IReadOnlyList<T> Items { get; }
    }
}

namespace Volo.Abp.Application.Services
{
    using Volo.Abp.Application.Dtos;

    public interface ICrudAppService<TEntityDto, in TKey, in TGetListInput, in TCreateInput, in TUpdateInput>
    {
        Task<TEntityDto> GetAsync(TKey id);
        Task<PagedResultDto<TEntityDto>> GetListAsync(TGetListInput input);
        Task<TEntityDto> CreateAsync(TCreateInput input);
        Task<TEntityDto> UpdateAsync(TKey id, TUpdateInput input);
        Task DeleteAsync(TKey id);
    }
}
