/*
 * Serializable pair of an ID string and its Platform value.
 */
using UnityEngine;

namespace WelbeVel.IAP
{
[System.Serializable]
    public class PlatformId
    {
        public string Id;
        public Platform Platform;

    }
}
