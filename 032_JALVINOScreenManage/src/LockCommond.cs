/*
 * Defines three enums for operation results, state and type. LockState and LockType start
 * numbering at 1, while LockOperResultCode starts at 0.
 */
namespace JALVINO.Screen.Manage
{
    using System;

    public enum LockOperResultCode
    {
        Success,
        Failed,
        Exception,
        MaxOnline,
        AuthorizationExpired,
        OffLine
    }

    public enum LockState
    {
        Registered=1,
        Trial,
        Stopped
    }

    public enum LockType
    {
        Demo = 1,
        Formal,
        None
    }
}
