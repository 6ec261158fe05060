/// <summary>
/// Three speaker identities for dialogue; Commander is zero.
/// </summary>
public enum DialogueCharacterID
{
    Commander,
    Pilot,
    Enemy
}
