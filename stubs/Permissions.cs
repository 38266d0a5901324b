// Stand-in for the application framework's permission management and permission check
// (Volo.Abp.PermissionManagement, Volo.Abp.Authorization.Permissions). The permission service answers
// from the definitions that the host gives it at start; the checker grants what the host grants,
// standing in for sign-in.
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Volo.Abp.PermissionManagement
{
    public class PermissionGrantInfoDto
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string ParentName { get; set; }
    }

    public class PermissionGroupDto
    {
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public List<PermissionGrantInfoDto> Permissions { get; set; } = new();
    }

    public class GetPermissionListResultDto
    {
        public List<PermissionGroupDto> Groups { get; set; } = new();
    }

    public interface IPermissionAppService
    {
        Task<GetPermissionListResultDto> GetAsync(string providerName, string providerKey);
    }

    public class PermissionAppService : IPermissionAppService
    {
        private readonly List<PermissionGroupDto> _groups;

        public PermissionAppService(params PermissionGroupDto[] groups)
        {
            _groups = new List<PermissionGroupDto>(groups);
        }

        /// <summary>
        /// Both arguments are ignored here, unlike ABP, which reports grants for the given provider
        /// and key.
        /// </summary>
        public Task<GetPermissionListResultDto> GetAsync(string providerName, string providerKey)
            => Task.FromResult(new GetPermissionListResultDto { Groups = _groups });
    }
}

namespace Volo.Abp.Authorization.Permissions
{
    public interface IPermissionChecker
    {
        Task<bool> IsGrantedAsync(string name);
    }

    public class PermissionChecker : IPermissionChecker
    {
        private readonly HashSet<string> _granted;

        public PermissionChecker(params string[] granted)
        {
            _granted = new HashSet<string>(granted);
        }

        /// <summary>
        /// Grants come from a fixed set here, not from the current user as in ABP.
        /// </summary>
        public Task<bool> IsGrantedAsync(string name) => Task.FromResult(name != null && _granted.Contains(name));
    }
}
