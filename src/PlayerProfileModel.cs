/*
 * Plain profile data holder: the first six fields are the persisted identity and the rest are
 * session state. IsNameChangeable compares the set count against a default limit of three.
 */
using jalnemex.core.repositories;

public class PlayerProfileModel 
{
    public string ID;
    public string FacebookID;
    public string Name;
    public int NameSetCount;
    public string Email;
    public string Password;

    // Runtime
    public string TempEmail;
    public string TempPassword;
    public string ForgotEmail;
    public bool ForceReload; // We need to reload profile after valid register
    public int PrevHqLevel;
    public bool FirstLogin;
    public bool CreateAccountSeen;
    public bool IsChangingName;
    public bool NameChangedPostponed;

    public int MaxNameChangeCount = 3;
    
    public bool Startup = true;

    public PlayerProfileModel()
    {
    }

    /// <summary>
    /// With NameSetCount 2 this is true; at 3 it is false.
    /// </summary>
    public bool IsNameChangeable => NameSetCount < MaxNameChangeCount;
}
