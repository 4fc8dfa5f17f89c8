/*
 * Holds an array of character assets as a Unity asset.
 */
using UnityEngine;

public class CharacterListAsset : ScriptableObject
{
    public CharacterAsset[] charList;
}
