/*
 * Declares two enums: AssocF, whose members are bit flags meant to be combined with OR, and
 * AssocStr, a numbered list of string kinds.
 */
using System;

namespace CustomControlLibrary
{
    [Flags()]
    public enum AssocF
    {
        Init_NoRemapCLSID = 0x1,
        Init_ByExeName = 0x2,
        /// <summary>
        /// Shares the value 0x2 with Init_ByExeName, so both names set the same bit.
        /// </summary>
        Open_ByExeName = 0x2,
        Init_DefaultToStar = 0x4,
        Init_DefaultToFolder = 0x8,
        NoUserSettings = 0x10,
        NoTruncate = 0x20,
        Verify = 0x40,
        RemapRunDll = 0x80,
        NoFixUps = 0x100,
        IgnoreBaseClass = 0x200
    }

    public enum AssocStr
    {
        /// <summary>
        /// Numbering starts at 1, so default(AssocStr), which is 0, has no name.
        /// </summary>
        Command = 1,
        Executable,
        FriendlyDocName,
        FriendlyAppName,
        NoOpen,
        ShellNewValue,
        DDECommand,
        DDEIfExec,
        DDEApplication,
        DDETopic
    }


}
