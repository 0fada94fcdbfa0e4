/*
 * Holds an inspector-assigned list of Input System action references.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class InputReader : MonoBehaviour
{
    [SerializeField]
    private List<InputActionReference> buttonInputs;
}
