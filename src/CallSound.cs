/*
 * Serializable record pairing an entity id with a named normal and demonic call clip.
 */
using UnityEngine;

[System.Serializable]
public class CallSound
{
    public string Name = "Unnamed Sound";
    public EntityID id;
    public AudioClip Clip;
    public AudioClip ClipDemonic;
}
