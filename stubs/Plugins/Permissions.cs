// Stand-in for Plugin.Permissions: the host's storage is the data folder, always open to the app,
// so the storage permission is granted.
using System.Threading.Tasks;
using Plugin.Permissions.Abstractions;

namespace Plugin.Permissions.Abstractions
{
    public enum PermissionStatus { Denied, Disabled, Granted, Restricted, Unknown }

    public interface IPermissions
    {
        Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new();
        Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new();
    }
}

namespace Plugin.Permissions
{
    public abstract class BasePermission
    {
        public abstract Task<PermissionStatus> CheckPermissionStatusAsync();
        public abstract Task<PermissionStatus> RequestPermissionAsync();
    }

    public class StoragePermission : BasePermission
    {
        /// <summary>
        /// The stub always answers Granted without asking the user, unlike the plugin, which checks
        /// and requests the platform's storage permission.
        /// </summary>
        public override Task<PermissionStatus> CheckPermissionStatusAsync() => Task.FromResult(PermissionStatus.Granted);
        public override Task<PermissionStatus> RequestPermissionAsync() => Task.FromResult(PermissionStatus.Granted);
    }

    public static class CrossPermissions
    {
        public static IPermissions Current { get; } = new PermissionsImplementation();

        class PermissionsImplementation : IPermissions
        {
            public Task<PermissionStatus> CheckPermissionStatusAsync<T>() where T : BasePermission, new() => new T().CheckPermissionStatusAsync();
            public Task<PermissionStatus> RequestPermissionAsync<T>() where T : BasePermission, new() => new T().RequestPermissionAsync();
        }
    }
}
