/*
 * Shared enums: form states from disabled to view, Windows message codes for context menu,
 * character input, cut, copy, paste, clear and undo, and menu bar button styles.
 */
namespace Fenmenex.VELVERIO_Enum
{
    #region enum
    public enum FormMode : int { nModeDisable = 0, nModeInsert = 1, nModeBrowse = 2, nModeEdit = 3, nModeView = 4 };
    public enum WM
    {
        WM_CONTEXTMENU = 0x7B,
        WM_CHAR = 0x0102,
        WM_CUT = 0x0300,
        WM_COPY = 0x0301,
        WM_PASTE = 0x0302,
        WM_CLEAR = 0x0303,
        WM_UNDO = 0x0304
    };
    //選單列控制
    public enum ButtonStyle : int { NoControl = 0, Search = 1, FormApplication = 2, DataDelete = 3, ProjectApplication = 4, ToolBar = 5 };//不處理,查詢，作業，刪除
    #endregion
}
