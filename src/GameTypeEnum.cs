/*
 * Enumerates three game kinds: NEW, LOAD and CUSTOM.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using Sirenix.Serialization;


public enum GameTypeEnum
{
    NEW,
    LOAD,
    CUSTOM,
}
