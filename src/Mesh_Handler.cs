/*
 * A component with no fields or methods, so it adds no behaviour.
 */
using UnityEngine;

public class Mesh_Handler : MonoBehaviour
{
}
