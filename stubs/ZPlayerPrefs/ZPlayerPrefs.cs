// Stand-in for ZPlayerPrefs (an encrypted-PlayerPrefs plug-in, global namespace): the calls forward
// to UnityEngine.PlayerPrefs unencrypted. Only Save is called by the game.
public static class ZPlayerPrefs
{
    public static void Save() { UnityEngine.PlayerPrefs.Save(); }
}
