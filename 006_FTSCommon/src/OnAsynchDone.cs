/*
 * Declares two parameterless delegate types for completion and setting-change callbacks.
 */
using System.Security;
using System.Security.Permissions;

public delegate void OnAsynchDone();

public delegate void SettingChangeNotification();
