/*
 * Defines Scope, whose trailing Count equals 4, the number of members before it, and three
 * permission enums sharing the values 85, 65 and 68, so casting maps matching levels.
 */
using System.Security.Cryptography;
using System.Runtime.CompilerServices;



namespace TaltaBex
{
    #region Enums
    public enum Scope
    {
        Connections_Workspace,
		Connections_Favorites,
        Credentials,
        Tasks,
        Count
    }
    public enum PermissionGroupType
    {
        UserAccess = 85,
        AdminAccess = 65,
        DeniedAccess = 68
    }
    public enum UserPermission
    {
        UserLevel = 85,
        AdminLevel = 65,
        Denied = 68
    }
    public enum UserPermissionLevel
    {
        User = 85,
        Admin = 65,
        RoyalAdmin = 82,
        Deactivated = 68,
    }
    #endregion
}
