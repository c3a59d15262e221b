/*
 * Mutable launch state shared by the application commands; six fields round-trip through one saved
 * CSV row, while FocusLost and LoginTime are not saved.
 */
using System;

public class ApplicationModel
{
    public bool LoadedForFirstTime;
    public bool PrivacyAccepted;
    public bool ForceAccountCreateShown;
    public System.DateTime CreatedTime;
    public int GameplayTimeInSeconds;
    public int Sessions;
    public System.DateTime FocusLost;

    public System.DateTime LoginTime;
}
