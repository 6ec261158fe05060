namespace WelbeVel.UI
{
    [System.Serializable]
    public class BoolEvent : UnityEngine.Events.UnityEvent<bool> 
    {
    
    }
}
