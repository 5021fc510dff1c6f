/*
 * An empty MonoBehaviour component that declares no fields or methods.
 */
using UnityEngine;

public class CloudSaveManager : MonoBehaviour
{
}
